/*
 * A PowerShell cmdlet that restores PsParam data from a file in binary, XML or JSON form and
 * writes it to the pipeline. Each path first deserializes, then replaces the result with what
 * ConvertToCaseInsensetiveDictionaries returns, so only converted objects reach the pipeline.
 * Binary and XML yield a single PsParam. JSON expects an array and yields a list.
 */
using System.Collections.Generic;
using System.IO;
using System.Management.Automation;
using Newtonsoft.Json;
using SimulationConverter.Actors;
using SimulationConverter.Entities;
using SimulationConverter.Enums;
using SimulationConverter.Extensions;

namespace SimulationConverter
{
    [Cmdlet(VerbsData.Restore, "PSParams")]
    public class ReadPsParams : PSCmdlet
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
            // There is no default branch, so a SerializationType outside these three writes
            // nothing and raises no error.
            switch (serializationType)
            {
                case SerializationTypes.Binary:
                    DeserializeBinary();
                    break;
                case SerializationTypes.XML:
                    DeserializeXML();
                    break;
                case SerializationTypes.JSON:
                    DeserializeJSON();
                    break;
            }
        }

        private void DeserializeXML()
        {
            PsParam result =
                XMLSerializer.DeserializeXML(typeof (PsParam), fileName) as PsParam;
            // The converted value is assigned back over the deserialized one, and the conversion's
            // return value is what gets output.
            result = result.ConvertToCaseInsensetiveDictionaries();
            WriteObject(result);

        }

        private void DeserializeBinary()
        {
            PsParam result = (PsParam)BinarySerializer.DeserializeBinary(fileName);
            result = result.ConvertToCaseInsensetiveDictionaries();
            WriteObject(result);
        }

        private void DeserializeJSON()
        {
            string jsonedObject = File.ReadAllText(fileName);
            // The JSON text must be an array of PsParam objects, not a single object.
            List<PsParam> userObject = JsonConvert.DeserializeObject<List<PsParam>>(jsonedObject);
            for (int i = 0; i < userObject.Count; i++)
            {
                // Each element is replaced in place by the value the conversion returns.
                userObject[i] = userObject[i].ConvertToCaseInsensetiveDictionaries();
            }
            // WriteObject without the enumerate flag emits the whole list as one pipeline object
            // rather than one PsParam per item.
            WriteObject(userObject);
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
