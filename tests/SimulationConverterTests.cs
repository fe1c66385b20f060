using System.Collections.Generic;
using System.IO;
using System.Linq;
using SimulationConverter;
using SimulationConverter.Entities;
using SimulationConverter.Enums;
using Xunit;

namespace Tests
{
    public class SimulationConverterTests
    {
        [Theory]
        [InlineData(SerializationTypes.Binary)]
        [InlineData(SerializationTypes.XML)]
        [InlineData(SerializationTypes.JSON)]
        public void PsParamsRoundTripWithPasswordsMasked(SerializationTypes type)
        {
            var path = Path.GetTempFileName();
            var saved = new PsParam { Function = "add" };
            saved.AttributeMaping["userPassword"] = "secret";
            saved.AttributeMaping["config"] = "{\"password\":\"p\",\"a\":1}";
            saved.ExtensibleAttributeMap["mail"] = new[] { "a@x", "1" };
            saved.DictionaryMap["groupsMap"] = new Dictionary<string, string> { { "Admins", "add" } };

            Cmdlets.Create<SavePsParams>("SavedParam", saved, "PathToSave", path, "SerializationType", type).Invoke();
            object output = Cmdlets.Create<ReadPsParams>("FileName", path, "SerializationType", type).Invoke().Single().ImmediateBaseObject;
            var restored = output as PsParam ?? ((List<PsParam>)output).Single();

            Assert.Equal("add", restored.Function);
            Assert.Equal(JSONHidePassword._password, restored.AttributeMaping["USERPASSWORD"]);
            Assert.Equal("{\"password\":\"" + JSONHidePassword._password + "\",\"a\":1}", restored.AttributeMaping["config"]);
            Assert.Equal(new[] { "a@x", "1" }, restored.ExtensibleAttributeMap["mail"]);
            Assert.Equal("add", restored.DictionaryMap["groupsMap"]["Admins"]);
            Assert.Equal("secret", saved.AttributeMaping["userPassword"]);
        }

        [Theory]
        [InlineData(SerializationTypes.Binary)]
        [InlineData(SerializationTypes.XML)]
        public void LyncParamsRoundTrip(SerializationTypes type)
        {
            var path = Path.GetTempFileName();
            var saved = new LyncParam { Function = "enable" };
            saved.GroupsMap["Admins"] = "add";

            Cmdlets.Create<SaveLyncParams>("SavedParam", saved, "PathToSave", path, "SerializationType", type).Invoke();
            var restored = (LyncParam)Cmdlets.Create<ReadLyncParams>("FileName", path, "SerializationType", type).Invoke().Single().ImmediateBaseObject;

            Assert.Equal("enable", restored.Function);
            Assert.Equal("add", restored.GroupsMap["Admins"]);
        }
    }
}
