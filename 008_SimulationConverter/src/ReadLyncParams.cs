/*
 * A PowerShell cmdlet that reads a LyncParam object back from a file and writes it to the
 * pipeline. ProcessRecord picks binary or XML deserialization from the SerializationType parameter
 * and hands FileName to the matching serializer helper; any other format is reported as an error.
 */
using System;
using System.Management.Automation;
using SimulationConverter.Actors;
using SimulationConverter.Entities;
using SimulationConverter.Enums;

namespace SimulationConverter
{
	[Cmdlet(VerbsData.Restore, "LyncParams")]
	public class ReadLyncParams : PSCmdlet
	{
		private string fileName;

		private SerializationTypes serializationType;

		[Parameter(Position = 0)]
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		[Parameter(Position = 1)]
		public SerializationTypes SerializationType
		{
			get { return serializationType; }
			set { serializationType = value; }
		}

		protected override void ProcessRecord()
		{
			// Every record processed reads the whole file again. Formats other than Binary and XML
			// go through WriteError, which reports the problem without stopping the pipeline.
			switch (serializationType)
			{
				case SerializationTypes.Binary:
					DeserializeBinary();
					break;
				case SerializationTypes.XML:
					DeserializeXML();
					break;
				default:
					WriteError(new ErrorRecord(new NotSupportedException("LyncParams can not be restored from " + serializationType), string.Empty, ErrorCategory.InvalidArgument, serializationType));
					break;
			}
		}
		private void DeserializeXML()
		{

			// The "as" cast yields null when the file holds some other type, and that null is then
			// written to the pipeline.
			LyncParam result =
				XMLSerializer.DeserializeXML(typeof (LyncParam), fileName) as LyncParam;

			WriteObject(result);

		}
		private void DeserializeBinary()
		{
			// Unlike the XML path, this direct cast throws if the deserialized object is not a
			// LyncParam.
			LyncParam result = (LyncParam)BinarySerializer.DeserializeBinary(fileName);
			WriteObject(result);
		}
		
		protected override void BeginProcessing()
		{
			base.BeginProcessing();
		}

		protected override void EndProcessing()
		{
			base.EndProcessing();
		}

		protected override void StopProcessing()
		{
			base.StopProcessing();
		}
	}
}
