/*
 * Round-trips parameter objects through SimulationConverter's Save and Read cmdlets in each
 * serialization format. For PsParam the stored copy comes back with passwords replaced by
 * JSONHidePassword._password, while the object that was saved keeps its values. LyncParam
 * round-trips in Binary and XML, and asking for JSON makes SaveLyncParams write a
 * NotSupportedException to the error stream. Reading a binary file that holds another type throws
 * SerializationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management.Automation;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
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
            // GetTempFileName creates an empty file at a unique path, which the save cmdlet then
            // writes.
            var path = Path.GetTempFileName();
            var saved = new PsParam { Function = "add" };
            saved.AttributeMaping["userPassword"] = "secret";
            // A JSON value with a password property checks masking inside values as well as of the
            // userPassword key.
            saved.AttributeMaping["config"] = "{\"password\":\"p\",\"a\":1}";
            saved.ExtensibleAttributeMap["mail"] = new[] { "a@x", "1" };
            saved.DictionaryMap["groupsMap"] = new Dictionary<string, string> { { "Admins", "add" } };

            Cmdlets.Create<SavePsParams>("SavedParam", saved, "PathToSave", path, "SerializationType", type).Invoke();
            object output = Cmdlets.Create<ReadPsParams>("FileName", path, "SerializationType", type).Invoke().Single().ImmediateBaseObject;
            // The read cmdlet may emit one PsParam or a list of them depending on the format, so
            // both shapes are accepted.
            var restored = output as PsParam ?? ((List<PsParam>)output).Single();

            Assert.Equal("add", restored.Function);
            // The key comes back upper-cased as USERPASSWORD with the masked value; inside the
            // config JSON only the password property is replaced and a keeps 1.
            Assert.Equal(JSONHidePassword._password, restored.AttributeMaping["USERPASSWORD"]);
            Assert.Equal("{\"password\":\"" + JSONHidePassword._password + "\",\"a\":1}", restored.AttributeMaping["config"]);
            Assert.Equal(new[] { "a@x", "1" }, restored.ExtensibleAttributeMap["mail"]);
            Assert.Equal("add", restored.DictionaryMap["groupsMap"]["Admins"]);
            // Saving leaves the saved object's password unmasked.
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

        [Fact]
        public void SaveLyncParamsReportsJsonAsUnsupported()
        {
            var powershell = Cmdlets.Create<SaveLyncParams>("SavedParam", new LyncParam(), "PathToSave", Path.GetTempFileName(), "SerializationType", SerializationTypes.JSON);

            Assert.Empty(powershell.Invoke());
            Assert.IsType<NotSupportedException>(powershell.Streams.Error.Single().Exception);
        }

        [Fact]
        public void RestorePsParamsRefusesBinaryFileOfOtherTypes()
        {
            var path = Path.GetTempFileName();
            using (var file = File.Create(path))
            {
                // A System.Version written with BinaryFormatter is valid binary data of a type
                // other than PsParam, so reading must refuse it by its type.
                new BinaryFormatter().Serialize(file, new Version(1, 2));
            }

            var ex = Assert.Throws<CmdletInvocationException>(() => Cmdlets.Create<ReadPsParams>("FileName", path, "SerializationType", SerializationTypes.Binary).Invoke());
            Assert.IsType<SerializationException>(ex.InnerException);
        }
    }
}
