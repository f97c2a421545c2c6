// Stand-in for the platform's message broker (a server, not rebuilt here): one folder per queue
// under a root folder. Send writes each message as one JSON file, {"Type": ..., "Message": ...},
// into <root>/<queue>/ and answers false while the root folder does not exist (the broker is
// "down"). Subscribe raises MessageReceived for each JSON file dropped into <root>/<queue>/ and
// deletes the file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Braroro.Elvovia.TC.Libs.Messaging
{
    public sealed class FolderMessageBroker : IMessageBroker
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter(), new IntegerAsIntConverter() },
            Formatting = Formatting.Indented
        };

        private readonly string root;
        private readonly List<Timer> watchers = new List<Timer>();

        public FolderMessageBroker(string root)
        {
            this.root = root ?? throw new ArgumentNullException(nameof(root));
        }

        public string Name { get; set; }

        public event EventHandler<MessageEventArgs> MessageReceived;

        public void Connect()
        {
        }

        public void Subscribe(string queue)
        {
            var folder = Path.Combine(root, queue);
            watchers.Add(new Timer(_ => Receive(folder), null, 0, 500));
        }

        public bool Send(string queue, IMessage message)
        {
            if (!Directory.Exists(root))
            {
                return false;
            }

            var folder = Directory.CreateDirectory(Path.Combine(root, queue)).FullName;
            var name = $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}";
            var envelope = new JObject
            {
                ["Type"] = message.GetType().Name,
                ["Message"] = JToken.FromObject(message, JsonSerializer.Create(Settings))
            };
            File.WriteAllText(Path.Combine(folder, name + ".tmp"), envelope.ToString());
            File.Move(Path.Combine(folder, name + ".tmp"), Path.Combine(folder, name + ".json"));
            return true;
        }

        private void Receive(string folder)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }

            foreach (var file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
            {
                IMessage message;
                try
                {
                    var envelope = JObject.Parse(File.ReadAllText(file));
                    var type = typeof(IMessage).Assembly.GetType("Braroro.Elvovia.TC.Libs.DataModels." + envelope.Value<string>("Type"));
                    message = (IMessage)envelope["Message"].ToObject(type, JsonSerializer.Create(Settings));
                }
                catch (Exception)
                {
                    // Not whole yet, or not a message: left for a later look.
                    continue;
                }
                File.Delete(file);
                MessageReceived?.Invoke(this, new MessageEventArgs(message));
            }
        }

        public void Dispose()
        {
            watchers.ForEach(w => w.Dispose());
            watchers.Clear();
        }

        /// <summary>Reads a whole number held in an object as int, as the platform hands it on.</summary>
        private sealed class IntegerAsIntConverter : JsonConverter
        {
            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType) => objectType == typeof(object);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var token = JToken.Load(reader);
                if (token.Type == JTokenType.Integer && token.Value<long>() is long number && number >= int.MinValue && number <= int.MaxValue)
                {
                    return (int)number;
                }
                return token is JValue value ? value.Value : token;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
