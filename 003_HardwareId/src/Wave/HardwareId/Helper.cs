/*
 * Sends JSON requests to an HTTP API and turns the replies into typed results or ApiException
 * errors. PostAsync serializes a request object with three custom converters and posts it. It
 * checks the reply body for an error envelope before it checks the HTTP status, then deserializes
 * the same body into the result type. The converters give Duration, ByteBuffer and Timestamp a
 * fixed JSON shape in both directions. The sealed classes after them are the request and response
 * bodies passed through PostAsync.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Wave.HardwareId {
	static class Helper {
		/// <summary>
		/// Extension on HttpClient that posts data to path and returns the body as TResult. A
		/// server-reported failure, a non-2xx status and a transport failure all surface as
		/// ApiException.
		/// </summary>
		public static async Task<TResult> PostAsync<TData, TResult>(this HttpClient client,
			string path, TData data, System.Threading.CancellationToken cancellationToken = default)
		{
			// The settings are rebuilt on each call and used for both the request and the reply,
			// so each converted type is written and read in the same shape.
			JsonSerializerSettings jsonSettings = new JsonSerializerSettings
			{
				Converters = new System.Collections.Generic.List<JsonConverter>
				{
					new DurationConverter(),
					new ByteBufferConverter(),
					new TimestampConverter()
				}
			};

			// The request body is the serialized data sent as UTF-8 with the application/json
			// media type.
			StringContent stringContent = new StringContent(JsonConvert.SerializeObject(data, jsonSettings), System.Text.Encoding.UTF8, "application/json");
			try {
				HttpResponseMessage response = await client.PostAsync(path, stringContent, cancellationToken);
				var value = await response.Content.ReadAsStringAsync();

				// The error envelope is checked before the status code, so a server message takes
				// precedence over a bare status failure. ApiException is thrown here only when
				// Success is explicitly false and Message is present; any other body falls through
				// to the status check.
				if (!String.IsNullOrEmpty(value)) {
					ErrorResponse message = JsonConvert.DeserializeObject<ErrorResponse>(value, jsonSettings);
					if (message.Success != null && message.Success == false) {
						if (message.Message != null) {
							throw new ApiException(message.Message, Helper.MapStatusCode(message.Code), null);
						}
					}
                }

                // A non-2xx status without such an envelope makes EnsureSuccessStatusCode throw
                // HttpRequestException. The catch below rewraps it with code 503, the same code a
                // network failure from PostAsync gets.
                response.EnsureSuccessStatusCode();
				// The body that was already read into value is parsed a second time, this time as
				// TResult with the same converters.
				return JsonConvert.DeserializeObject<TResult>(value, jsonSettings);
			} catch (Exception e) when (e is HttpRequestException) {
				throw new ApiException(e.Message, 503, e);
			}
		}

		/// <summary>
		/// Maps the envelope's Code to the code given to ApiException. Null becomes 0; 102, 400,
		/// 401, 500 and 525 to 529 pass through; 523 becomes 400 and 524 becomes 102. Every other
		/// value falls to 500, so a Code of 404 is reported as 500.
		/// </summary>
		private static int MapStatusCode(int? statusCode) {
			if (statusCode == null) {
				return 0;
			}

			switch (statusCode.GetValueOrDefault()) {
				case 102: return 102;

				case 400: return 400;

				case 401: return 401;

				case 500: return 500;
				case 523: return 400;

				case 524: return 102;

				case 525: return 525;
				case 526: return 526;
				case 527: return 527;
				case 528: return 528;
				case 529: return 529;
			}

			return 500;
		}
	}

	/// <summary>
	/// Reads a Duration from either a bare integer of milliseconds or an object with Ticks and
	/// Count, but always writes the object form.
	/// </summary>
	sealed class DurationConverter : Newtonsoft.Json.JsonConverter {
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Duration);
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType,
			object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			var type = reader.TokenType;

			switch (type) {
				case Newtonsoft.Json.JsonToken.Integer:
					// Example: a value of 1500 becomes a Duration built from a TimeSpan of 1.5
					// seconds.
					return Duration.FromTimeSpan(TimeSpan.FromMilliseconds((long)reader.Value));

				case Newtonsoft.Json.JsonToken.StartObject:
					// Missing properties keep 0. For unknown property names, their scalar values
					// are stepped over by the next Read.
					double tick = 0;
					int count = 0;
					while (reader.Read()) {
						if (reader.TokenType == Newtonsoft.Json.JsonToken.EndObject) {
							break;
						}

						if (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName) {
							var value = reader.Value.ToString();
							if (value == "Ticks") {
								// Ticks is read as a double, so 2.5 is accepted. Convert.ToInt64
								// later rounds it to the nearest integer, with halves going to the
								// even neighbour, giving 2.
								tick = reader.ReadAsDouble().GetValueOrDefault();
							} else if (value == "Count") {
								count = reader.ReadAsInt32().GetValueOrDefault();
							}
						}
                    }

                    return new Duration { Ticks = Convert.ToInt64(tick), Count = count };
			}

			// Null, strings and any other token yield a zero duration rather than an error.
			return Duration.FromTimeSpan(TimeSpan.Zero);
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value,
			Newtonsoft.Json.JsonSerializer serializer)
		{
			// Writes only the object form, which the StartObject branch of ReadJson reads back.
			var timeSpan = (Duration)value;
			writer.WriteStartObject();
			writer.WritePropertyName("Ticks");
			writer.WriteValue(timeSpan.Ticks);
			writer.WritePropertyName("Count");
			writer.WriteValue(timeSpan.Count);
			writer.WriteEndObject();
		}
	}

	/// <summary>
	/// Accepts either a JSON array of integers or a base64 string, and always writes an array with
	/// one integer per byte.
	/// </summary>
	sealed class ByteBufferConverter : Newtonsoft.Json.JsonConverter {
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ByteBuffer);
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType,
			object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			var type = reader.TokenType;

			switch (type) {
				case Newtonsoft.Json.JsonToken.StartArray:
					var list = new System.Collections.Generic.List<byte>();
					while (reader.Read()) {
						if (reader.TokenType == Newtonsoft.Json.JsonToken.EndArray) {
							return ByteBuffer.FromBytes(list.ToArray());
						}

						if (reader.TokenType == Newtonsoft.Json.JsonToken.Integer) {
							// Convert.ToByte throws OverflowException for numbers outside 0 to
							// 255. Array items that are not integers are skipped.
							list.Add(Convert.ToByte(reader.Value));
						}
					}
					// Reached only when the input ends before EndArray; the method then returns an
					// empty buffer.
					break;
				case Newtonsoft.Json.JsonToken.String:
					// Convert.FromBase64String throws FormatException when the string is not valid
					// base64.
					return ByteBuffer.FromBytes(Convert.FromBase64String((string)reader.Value));
			}

			// A null token and any token other than an array or string give ByteBuffer.Empty.
			return ByteBuffer.Empty;
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value,
			Newtonsoft.Json.JsonSerializer serializer)
		{
			// Example: a buffer holding bytes 1, 2 and 255 is written as [1,2,255], never as a
			// base64 string.
			var bytes = ((ByteBuffer)value).ToBytes();
			writer.WriteStartArray();
			foreach (var item in bytes) {
				writer.WriteValue(item);
			}
			writer.WriteEndArray();
		}
	}

	/// <summary>
	/// Unlike DurationConverter, this accepts only the object form. A null or scalar token throws
	/// JsonException, which fails the whole deserialization.
	/// </summary>
	sealed class TimestampConverter : Newtonsoft.Json.JsonConverter {
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Timestamp);
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType,
			object existingValue, Newtonsoft.Json.JsonSerializer serializer)
		{
			if (reader.TokenType != Newtonsoft.Json.JsonToken.StartObject) {
				throw new Newtonsoft.Json.JsonException();
			}

			double tick = 0;
			int count = 0;
			while (reader.Read()) {
				if (reader.TokenType == Newtonsoft.Json.JsonToken.EndObject) {
					break;
				}

				if (reader.TokenType == Newtonsoft.Json.JsonToken.PropertyName) {
					var value = reader.Value.ToString();
					if (value == "Milliseconds") {
						// Milliseconds is read as a double and rounded by Convert.ToInt64, as
						// Ticks is in DurationConverter. Millisecond is a separate int property
						// that is read as is.
						tick = reader.ReadAsDouble().GetValueOrDefault();
					} else if (value == "Millisecond") {
						count = reader.ReadAsInt32().GetValueOrDefault();
					}
                }
            }

            return new Timestamp {
	            Milliseconds = Convert.ToInt64(tick),
				Millisecond = count
			};
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value,
			Newtonsoft.Json.JsonSerializer serializer)
		{
			// Writes the same two property names that ReadJson looks for, so a written Timestamp
			// reads back unchanged.
			var instance = (Timestamp)value;
			writer.WriteStartObject();
			writer.WritePropertyName("Milliseconds");
			writer.WriteValue(instance.Milliseconds);
			writer.WritePropertyName("Millisecond");
			writer.WriteValue(instance.Millisecond);
			writer.WriteEndObject();
		}
	}

    /// <summary>
    /// Request body whose two values can only be set; the fields have no getters.
    /// </summary>
    sealed class ResetRequest
    {
        private string key;
        private string hardwareId;

        public string Key
        {
            set => this.key = value;
        }

        public string HardwareId
        {
            set => this.hardwareId = value;
        }
    }

    sealed class TokenResponse
    {
        private string token;
        /// <summary>
        /// As a Duration, Lifetime is read through DurationConverter when PostAsync's settings are
        /// used, so either milliseconds or the Ticks/Count object is accepted.
        /// </summary>
        private Duration lifetime;

        public string Token
        {
            get => this.token;
        }

        public Duration Lifetime
        {
            get => this.lifetime;
        }
    }

    sealed class Payload
    {
        private int version;
        /// <summary>
        /// Data goes through ByteBufferConverter, so the reply may carry it as an integer array or
        /// a base64 string.
        /// </summary>
        private ByteBuffer data;

        public int Version
        {
            get => this.version;
        }

        public ByteBuffer Data
        {
            get => this.data;
            set => this.data = value;
        }
    }

    /// <summary>
    /// HardwareId, Product and Version have getters as well as setters, while Key can only be set.
    /// </summary>
    sealed class ActivationRequest
    {
        private string key;

        private string hardwareId;

        private string product;

        private string version;

        public string Key
        {
            set => this.key = value;
        }

        public string HardwareId
        {
            get => this.hardwareId;

            set => this.hardwareId = value;
        }

        public string Product
        {
            get => this.product;

            set => this.product = value;
        }

        public string Version
        {
            get => this.version;

            set => this.version = value;
        }
    }

    sealed class ActivationResponse
    {
        private string token;
        private int status;
        private int remaining;
        /// <summary>
        /// IssuedAt goes through TimestampConverter, so a reply with a null or scalar value here
        /// makes PostAsync throw JsonException.
        /// </summary>
        private Timestamp issuedAt;
        private Duration lifetime;
        /// <summary>
        /// The nested Payload's Data is decoded by ByteBufferConverter as part of the same
        /// deserialization.
        /// </summary>
        private Payload payload;

        public string Token
        {
            get => this.token;
        }

        public int Status
        {
            get => this.status;
        }

        public int Remaining
        {
            get => this.remaining;
        }

        public Timestamp IssuedAt
        {
            get => this.issuedAt;
        }

        public Duration Lifetime
        {
            get => this.lifetime;
        }

        public Payload Payload
        {
            get => this.payload;
        }
    }

    /// <summary>
    /// Carries the same four values as ActivationRequest, but every property is set-only.
    /// </summary>
    sealed class ValidationRequest
    {
        private string key;
        private string hardwareId;
        private string product;
        private string version;

        public string Key
        {
            set => this.key = value;
        }

        public string HardwareId
        {
            set => this.hardwareId = value;
        }

        public string Product
        {
            set => this.product = value;
        }

        public string Version
        {
            set => this.version = value;
        }
    }

    sealed class ValidationResponse
    {
        private string message;
        private int status;
        private int remaining;

        public string Message
        {
            get => this.message;
        }

        public int Status
        {
            get => this.status;
        }

        public int Remaining
        {
            get => this.remaining;
        }
    }

    /// <summary>
    /// Token is the only member here that can be read back as well as set.
    /// </summary>
    sealed class HeartbeatRequest
    {
        private string key;
        private string hardwareId;
        private string token;
        private string version;

        public string Key
        {
            set => this.key = value;
        }

        public string HardwareId
        {
            set => this.hardwareId = value;
        }

        public string Token
        {
            get => this.token;

            set => this.token = value;
        }

        public string Version
        {
            set => this.version = value;
        }
    }

    sealed class HeartbeatResponse
    {
        private int status;
        private int remaining;
        private Timestamp issuedAt;
        /// <summary>
        /// Lifetime and IssuedAt use the same converters as in ActivationResponse, with the same
        /// accepted shapes.
        /// </summary>
        private Duration lifetime;

        public int Status
        {
            get => this.status;
        }

        public int Remaining
        {
            get => this.remaining;
        }

        public Timestamp IssuedAt
        {
            get => this.issuedAt;
        }

        public Duration Lifetime
        {
            get => this.lifetime;
        }
    }

    sealed class GuestRequest
    {
        private string key;
        private string hardwareId;
        private string product;
        private string version;

        public string Key
        {
            set => this.key = value;
        }

        public string HardwareId
        {
            get => this.hardwareId;

            set => this.hardwareId = value;
        }

        public string Product
        {
            get => this.product;

            set => this.product = value;
        }

        public string Version
        {
            get => this.version;

            set => this.version = value;
        }
    }

    sealed class GuestResponse
    {
        private string token;
        /// <summary>
        /// IssuedAt here has the same object-only rule, so the guest reply must send it as an
        /// object.
        /// </summary>
        private Timestamp issuedAt;
        private int status;
        private int remaining;
        private Payload payload;

        public string Token
        {
            get => this.token;
        }

        public Timestamp IssuedAt
        {
            get => this.issuedAt;
        }

        public int Status
        {
            get => this.status;
        }

        public int Remaining
        {
            get => this.remaining;
        }

        /// <summary>
        /// Payload has a setter here, unlike in ActivationResponse, so the instance can be replaced
        /// after the reply is parsed.
        /// </summary>
        public Payload Payload
        {
            get => this.payload;
            set => this.payload = value;
        }
    }

    /// <summary>
    /// Carries the same four set-only values as ValidationRequest.
    /// </summary>
    sealed class ReleaseRequest
    {
        private string key;
        private string hardwareId;
        private string product;
        private string version;

        public string Key
        {
            set => this.key = value;
        }

        public string HardwareId
        {
            set => this.hardwareId = value;
        }

        public string Product
        {
            set => this.product = value;
        }

        public string Version
        {
            set => this.version = value;
        }
    }

    /// <summary>
    /// Same members as ValidationResponse: a message, a status and a remaining count, all
    /// read-only.
    /// </summary>
    sealed class ReleaseResponse
    {
        private string message;
        private int status;
        private int remaining;

        public string Message
        {
            get => this.message;
        }

        public int Status
        {
            get => this.status;
        }

        public int Remaining
        {
            get => this.remaining;
        }
    }
}
