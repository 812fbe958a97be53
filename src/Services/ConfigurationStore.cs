/*
 * Keeps the configuration as an XML file in the app's local application data folder. Without a
 * saved file it loads the defaults. DataContractSerializer is used because XmlSerializer drops
 * TimeSpan values.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using TortaTor.Models;

namespace TortaTor.Services
{
    public class ConfigurationStore : IConfigurationStore
    {
        private readonly DataContractSerializer _serializer = new DataContractSerializer(typeof(HeadlessConfiguration));

        private static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "TortaTor", "configuration.xml");

        public Task<HeadlessConfiguration> LoadAsync()
        {
            if (!File.Exists(FilePath))
            {
                return Task.FromResult(new HeadlessConfiguration());
            }

            using (FileStream stream = File.OpenRead(FilePath))
            {
                return Task.FromResult((HeadlessConfiguration)_serializer.ReadObject(stream));
            }
        }

        public Task SaveAsync(HeadlessConfiguration configuration)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (FileStream stream = File.Create(FilePath))
            {
                _serializer.WriteObject(stream, configuration);
            }

            return Task.CompletedTask;
        }
    }
}
