/*
 * Defines two PowerShell cmdlets, Save-LyncParams and Save-PSParams, which write a parameter
 * object to a file in the chosen format. Each ProcessRecord stops with a verbose message when the
 * object or path is missing, then dispatches on SerializationType to the binary or XML writer;
 * only the PsParam cmdlet also writes JSON. Save-PSParams first deep-copies its input and masks
 * password values in the copy, so the caller's object stays unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation;
using SimulationConverter.Actors;
using SimulationConverter.Entities;
using SimulationConverter.Enums;


namespace SimulationConverter
{
    /// <summary>
    /// The LyncParam is written as given; its values are not scanned for passwords.
    /// </summary>
    [Cmdlet("Save", "LyncParams")]
    public class SaveLyncParams : PSCmdlet
    {
        LyncParam savedParam;
        string pathToSave;
        SerializationTypes serializationType;

        /// <summary>
        /// Position 0 lets the object be passed without naming the parameter; this cmdlet does not
        /// take it from the pipeline.
        /// </summary>
        [Parameter(ValueFromPipeline = false, ValueFromPipelineByPropertyName = false, Position = 0)]
        public LyncParam SavedParam
        {
            get { return savedParam; }
            set { savedParam = value; }
        }

        [Parameter(Position = 1)]
        public string PathToSave
        {
            get { return pathToSave; }
            set { pathToSave = value; }
        }

        /// <summary>
        /// When omitted, the field keeps its default, Binary.
        /// </summary>
        [Parameter(Position = 2)]
        public SerializationTypes SerializationType
        {
            get { return serializationType; }
            set { serializationType = value; }
        }

        protected override void ProcessRecord()
        {
            if (savedParam == null)
            {
                WriteVerbose("You are trying to save empty object. Stopping.");
                return;
            }
            if (string.IsNullOrEmpty(pathToSave))
            {
                WriteVerbose("You have not set filename to save to. Stopping");
                return;
            }
            switch (serializationType)
            {
                case SerializationTypes.Binary:
                    BinarySerializer.SerializeBinary(savedParam, pathToSave);
                    break;
                case SerializationTypes.XML:
                    XMLSerializer.SerializeXML(savedParam, typeof(LyncParam), pathToSave);
                    break;
                default:
                    // WriteError reports a non-terminating error, so processing continues. A JSON
                    // request lands in this branch.
                    WriteError(new ErrorRecord(new NotSupportedException("LyncParams can not be saved as " + serializationType), string.Empty, ErrorCategory.InvalidArgument, serializationType));
                    break;
            }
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


    /// <summary>
    /// Takes its PsParam from the pipeline. ProcessRecord runs once per piped object and each run
    /// rewrites the same file, so after several objects the file holds the last one.
    /// </summary>
    [Cmdlet("Save", "PSParams")]
    public class SavePsParams : PSCmdlet
    {
        PsParam savedParam;
        string pathToSave;
        SerializationTypes serializationType;

        [Parameter(ValueFromPipeline = true, ValueFromPipelineByPropertyName = true, Position = 0)]
        public PsParam SavedParam
        {
            get { return savedParam; }
            set { savedParam = value; }
        }

        [Parameter(Position = 1)]
        public string PathToSave
        {
            get { return pathToSave; }
            set { pathToSave = value; }
        }

        [Parameter(Position = 2)]
        public SerializationTypes SerializationType
        {
            get { return serializationType; }
            set { serializationType = value; }
        }

        protected override void ProcessRecord()
        {
            if (savedParam == null)
            {
                WriteVerbose("You are trying to save empty object. Stopping.");
                return;
            }
            if (string.IsNullOrEmpty(pathToSave))
            {
                WriteVerbose("You have not set filename to save to. Stopping");
                return;
            }
            // Masking runs on the copy, so the caller's dictionaries and arrays keep their
            // original values.
            PsParam clonedParam = ClonePsParam(SavedParam);
            ClearPassword(clonedParam);
            switch (serializationType)
            {
                case SerializationTypes.Binary:
                    BinarySerializer.SerializeBinary(clonedParam, pathToSave);
                    break;
                case SerializationTypes.XML:
                    XMLSerializer.SerializeXML(clonedParam, typeof(PsParam), pathToSave);
                    break;
                case SerializationTypes.JSON:
                    SerializationJSON(clonedParam);
                    break;
                default:
                    // Reached only for a value outside the three defined formats, and then nothing
                    // is written.
                    break;
            }
        }

        /// <summary>
        /// Builds new dictionaries at each level and new string arrays, so changes made by
        /// ClearPassword cannot reach the source. The strings themselves are immutable and shared.
        /// </summary>
        private PsParam ClonePsParam(PsParam psParam)
        {
            PsParam clonedParam = new PsParam();
            clonedParam.AttributeMaping = psParam?.AttributeMaping.ToDictionary(key => key.Key, value => value.Value);
            clonedParam.DictionaryMap = psParam?.DictionaryMap.ToDictionary(key => key.Key, value => value.Value.ToDictionary(subKey => subKey.Key, subValue => subValue.Value));
            clonedParam.ExtensibleAttributeMap = psParam?.ExtensibleAttributeMap.ToDictionary(key => key.Key, value => value.Value.Select(data => data).ToArray());
            clonedParam.Function = psParam?.Function;
            return clonedParam;
        }

        private void ClearPassword(PsParam psParam)
        {
            ClearPassword(psParam.AttributeMaping);
            foreach (var dictionayItem in psParam.DictionaryMap)
            {
                ClearPassword(dictionayItem.Value);
            }
            foreach (var extensibleItem in psParam.ExtensibleAttributeMap)
            {
                // When the key itself names a password, elements at even indices are masked: in a
                // three-element array, indices 0 and 2 become the mask and index 1 is kept.
                if (JSONHidePassword.ContainsPassword(extensibleItem.Key))
                {
                    for (int i = 0; i < extensibleItem.Value.Length; i += 2)
                    {
                        extensibleItem.Value[i] = JSONHidePassword._password;
                    }
                }
                else
                {
                    // Otherwise each element that looks like JSON is parsed and replaced only if
                    // something inside was masked. A brace-wrapped string that is not valid JSON
                    // makes Parse throw, and the exception leaves ProcessRecord.
                    for (int i = 0; i < extensibleItem.Value.Length; i++)
                    {
                        if (JSONHidePassword.IsJSON(extensibleItem.Value[i]))
                        {
                            string updatedJson;
                            if (JSONHidePassword.HidePasswordInJSON(Newtonsoft.Json.Linq.JToken.Parse(extensibleItem.Value[i]), out updatedJson))
                            {
                                extensibleItem.Value[i] = updatedJson;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For example, "AdminPassword" mapped to "x" becomes the mask, and a "Config" value of
        /// {"password":"p","user":"u"} becomes {"password":"************","user":"u"}.
        /// </summary>
        private void ClearPassword(Dictionary<string, string> dictionary)
        {
            // The keys are copied to a list first because assigning through the indexer while
            // enumerating the dictionary would invalidate the enumerator.
            List<string> keys = dictionary?.Select(key => key.Key)?.ToList();
            foreach (string key in keys)
            {
                if (JSONHidePassword.ContainsPassword(key))
                {
                    dictionary[key] = JSONHidePassword._password;
                }
                else if (JSONHidePassword.IsJSON(dictionary[key]))
                {
                    string updatedJson;
                    if (JSONHidePassword.HidePasswordInJSON(Newtonsoft.Json.Linq.JToken.Parse(dictionary[key]), out updatedJson))
                    {
                        dictionary[key] = updatedJson;
                    }
                }
            }
        }

        private void SerializationJSON(PsParam psParam)
        {
            // Wrapping the object in a one-element list makes the file a JSON array such as
            // [{"Function":...}] rather than a single object.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new List<PsParam> { psParam });
            File.WriteAllText(PathToSave, json);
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
