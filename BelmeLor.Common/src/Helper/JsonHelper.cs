using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelmeLor.Common.Helper
{
    /// <summary>
    /// JSON 文件帮助类（Newtonsoft.Json）
    /// </summary>
    public static class JsonHelper
    {
        private const string HEADER = "header";
        private const string BODY = "body";

        /// <summary>
        /// 读取普通 JSON 文件
        /// </summary>
        /// <param name="path"> 文件路径 </param>
        /// <returns> 反序列化的对象 </returns>
        public static T Load<T>(string path)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(path, Encoding.UTF8));
        }

        /// <summary>
        /// 只读取带头文件的头部：名称（版本）、环境信息、自定义信息
        /// </summary>
        /// <param name="path"> 文件路径 </param>
        public static (string name, Dictionary<string, string> environmentInfos, JToken custom) LoadHeader(string path)
        {
            // A file without a header gives a null name, which no version matches.
            var header = JObject.Parse(File.ReadAllText(path, Encoding.UTF8))[HEADER]?.ToObject<JsonHeader>() ?? new JsonHeader();
            return (header.Name, header.EnvironmentInfos, header.Custom);
        }

        /// <summary>
        /// 读取带头文件：头部和正文
        /// </summary>
        /// <param name="path"> 文件路径 </param>
        public static (JsonHeader header, T body) LoadWithHeader<T>(string path)
        {
            var file = JsonConvert.DeserializeObject<JsonFile<T>>(File.ReadAllText(path, Encoding.UTF8));
            return (file.Header, file.Body);
        }

        /// <summary>
        /// 保存带头文件：头部写入名称（版本）和当前环境信息
        /// </summary>
        /// <param name="path"> 文件路径 </param>
        /// <param name="name"> 头部名称（版本） </param>
        /// <param name="body"> 正文 </param>
        /// <param name="custom"> 自定义信息 </param>
        public static void Save<T>(string path, string name, T body, object custom = null)
        {
            var file = new JsonFile<T>
            {
                Header = new JsonHeader
                {
                    Name = name,
                    EnvironmentInfos = new Dictionary<string, string>
                    {
                        ["os"] = Environment.OSVersion.VersionString,
                        ["runtime"] = Environment.Version.ToString(),
                        ["saved"] = DateTime.Now.ToString("O")
                    },
                    Custom = custom == null ? null : JToken.FromObject(custom)
                },
                Body = body
            };
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(file, Formatting.Indented), Encoding.UTF8);
        }

        /// <summary>
        /// 文件头部
        /// </summary>
        public class JsonHeader
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("environmentInfos")]
            public Dictionary<string, string> EnvironmentInfos { get; set; }

            [JsonProperty("custom")]
            public JToken Custom { get; set; }
        }

        private class JsonFile<T>
        {
            [JsonProperty(HEADER)]
            public JsonHeader Header { get; set; }

            [JsonProperty(BODY)]
            public T Body { get; set; }
        }
    }
}
