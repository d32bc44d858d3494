namespace Torsavex.Licensing.Service.Management
{
    using System;
    using Newtonsoft.Json;

    /// <summary>
    /// <c>GetServerInfo</c>响应。
    /// </summary>
    public class GetServerInfoResponse
    {
        /// <summary>
        /// 是否成功。
        /// </summary>
        [JsonProperty("success")]
        public bool Success { get; set; }

        /// <summary>
        /// 状态码。
        /// </summary>
        [JsonProperty("code", Required = Required.Default)]
        public int? Code { get; set; }

        /// <summary>
        /// 响应消息。
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// 产品名称。
        /// </summary>
        [JsonProperty("product", Required = Required.Always)]
        public string Product { get; set; }

        /// <summary>
        /// 产品内部版本号。
        /// </summary>
        [JsonProperty("edition", Required = Required.Always)]
        public int? Edition { get; set; }

        /// <summary>
        /// 产品版本号。
        /// </summary>
        [JsonProperty("version", Required = Required.Always)]
        public string Version { get; set; }

        /// <summary>
        /// 授权模式。
        /// </summary>
        [JsonProperty("license", Required = Required.Always)]
        public string License { get; set; }

        /// <summary>
        /// 授权服务器。
        /// </summary>
        [JsonProperty("serverHost", Required = Required.Always)]
        public string ServerHost { get; set; }

        /// <summary>
        /// 当前系统时间。
        /// </summary>
        [JsonProperty("serverTime", Required = Required.Always)]
        public DateTime? ServerTime { get; set; }

        /// <summary>
        /// 客户端地址。
        /// </summary>
        [JsonProperty("clientAddress", Required = Required.Default)]
        public string ClientAddress { get; set; }

        #region 可选返回值

        /// <summary>
        /// 可用令牌数。
        /// </summary>
        [JsonProperty("activeTokens", Required = Required.Default)]
        public int? ActiveTokens { get; set; }

        /// <summary>
        /// 最大令牌数。
        /// </summary>
        [JsonProperty("maxTokens", Required = Required.Default)]
        public int? MaxTokens { get; set; }

        /// <summary>
        /// 激活令牌数。
        /// </summary>
        [JsonProperty("activationTokens", Required = Required.Default)]
        public int? ActivationTokens { get; set; }

        /// <summary>
        /// 浮动令牌数。
        /// </summary>
        [JsonProperty("floatingTokens", Required = Required.Default)]
        public int? FloatingTokens { get; set; }

        /// <summary>
        /// 已过期令牌数。
        /// </summary>
        [JsonProperty("expiredTokens", Required = Required.Default)]
        public int? ExpiredTokens { get; set; }

        /// <summary>
        /// 许可证数。
        /// </summary>
        [JsonProperty("totalLicenses", Required = Required.Default)]
        public int? TotalLicenses { get; set; }

        /// <summary>
        /// 已吊销许可证数。
        /// </summary>
        [JsonProperty("revokedLicenses", Required = Required.Default)]
        public int? RevokedLicenses { get; set; }

        /// <summary>
        /// 审计中的许可证数。
        /// </summary>
        [JsonProperty("tracedLicenses", Required = Required.Default)]
        public int? TracedLicenses { get; set; }

        /// <summary>
        /// 激活许可证数。
        /// </summary>
        [JsonProperty("activationLicenses", Required = Required.Default)]
        public int? ActivationLicenses { get; set; }

        /// <summary>
        /// 浮动许可证数。
        /// </summary>
        [JsonProperty("floatingLicenses", Required = Required.Default)]
        public int? FloatingLicenses { get; set; }

        /// <summary>
        /// 文件许可证数。
        /// </summary>
        [JsonProperty("fileLicenses", Required = Required.Default)]
        public int? FileLicenses { get; set; }

        #endregion // 可选返回值
    }
}
