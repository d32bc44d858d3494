/*
 * Holds a validation outcome: an integer status plus the rule, error and license behind it.
 * Factory methods map rule return values and exceptions to statuses. ToException maps the status
 * to an error code through GetErrorCode and builds an xcjfowao with License attached to its Data.
 * ToFailure pairs that exception with the license's ymbvjnsx and the rule name. Only status 1
 * counts as success.
 */
using System;
namespace HardwareIdSdk
{
	internal sealed class ValidationResult
	{
		private int _status;
		public int Status
		{
			get
			{
				return _status;
			}
		}
		public string RuleId { get; set; }
		public string RuleName { get; set; }
		public Exception Error { get; set; }
		public xcjfowbz License { get; set; }
		/// <summary>
		/// Status 7 is the same status a rule return of 3 gives, and it maps to error code 11.
		/// </summary>
		public static ValidationResult FromException(xcjfowej rule, Exception exception, xcjfowbz license = null)
		{
			return new ValidationResult(7)
			{
				RuleId = rule.ihrwrjwr,
				RuleName = rule.ubttrvks,
				Error = exception,
				License = license
			};
		}
		/// <summary>
		/// Maps 0 to status 1 with only the license, 1 to 5, 2 to 11 and 3 to 7; any other value
		/// throws ArgumentException.
		/// </summary>
		public static ValidationResult FromRuleResult(xcjfowej rule, int ruleResult, xcjfowbz license = null, Exception exception = null)
		{
			if (ruleResult == 0)
			{
				return new ValidationResult(1)
				{
					License = license
				};
			}
			ValidationResult cover;
			switch (ruleResult)
			{
				case 1:
					cover = new ValidationResult(5);
					break;
				case 2:
					cover = new ValidationResult(11);
					break;
				case 3:
					cover = new ValidationResult(7);
					break;
				default:
					throw new ArgumentException(xcjfowkc.mpsvpjxl("", 61582));
			}
			cover.RuleId = rule.ihrwrjwr;
			cover.Error = exception;
			cover.License = license;
			cover.RuleName = rule.ubttrvks;
			return cover;
		}
		public static ValidationResult FromError(Exception exception, xcjfowbz license = null)
		{
			return new ValidationResult(0)
			{
				Error = exception,
				License = license
			};
		}
		public ValidationResult(int status)
		{
			_status = status;
		}
		/// <summary>
		/// Builds a copy and leaves this instance unchanged, so the shared ValidationResults
		/// entries gain no license.
		/// </summary>
		public ValidationResult WithLicense(xcjfowbz license)
		{
			return new ValidationResult(_status)
			{
				RuleId = RuleId,
				RuleName = RuleName,
				Error = Error,
				License = license
			};
		}
		public xcjfowda ToFailure()
		{
			xcjfowbz license = this.License;
			// A missing license or ymbvjnsx gives an empty string.
			string value = (license != null) ? license.ymbvjnsx : null;
			if (value == null)
			{
				value = string.Empty;
			}
			return new xcjfowda(value, ToException(null))
			{
				cmuveqal = RuleName
			};
		}
		internal bool IsSuccess()
		{
			return _status == 1;
		}
		/// <summary>
		/// With an inner exception, only the code and the inner exception are used. Otherwise, for
		/// a named rule, code 12 (status 11, from rule result 2) and code 11 (status 7) get a
		/// message built from the lower-cased rule name. For code 11, Error.Message is used instead
		/// when Error is set. Every other case uses the code together with Error when it is
		/// present.
		/// </summary>
		public Exception ToException(Exception innerException = null)
		{
			xcjfowao encryptionException;
			if (innerException != null)
			{
				encryptionException = new xcjfowao(GetErrorCode(), innerException);
			}
			else
			{
				int num = GetErrorCode();
				if (!string.IsNullOrEmpty(RuleName))
				{
					switch (num)
					{
						case 12:
							encryptionException = new xcjfowao(string.Format(xcjfowkc.mpsvpjxl("", 60136), RuleName.ToLowerInvariant()));
							AttachLicense(encryptionException);
							return encryptionException;
						case 11:
							if (Error != null)
							{
								encryptionException = new xcjfowao(Error.Message);
							}
							else
							{
								encryptionException = new xcjfowao(string.Format(xcjfowkc.mpsvpjxl("", 59768), RuleName.ToLowerInvariant()));
							}
							AttachLicense(encryptionException);
							return encryptionException;
					}
				}
				if (Error != null)
				{
					encryptionException = new xcjfowao(num, Error);
				}
				else
				{
					encryptionException = new xcjfowao(num);
				}
			}
			AttachLicense(encryptionException);
			return encryptionException;
		}
		private void AttachLicense(Exception exception)
		{
			LicenseExceptionData.AttachLicense(exception, License);
		}
		/// <summary>
		/// Statuses 0, 1 and any value not listed give code 0, so Valid and FromError both produce
		/// 0; Expired (9) gives 2.
		/// </summary>
		private int GetErrorCode()
		{
			switch (_status)
			{
				case 2:
					return 5;
				case 3:
					return 4;
				case 4:
					return 3;
				case 5:
					return 10;
				case 6:
					return 6;
				case 7:
					return 11;
				case 8:
					return 9;
				case 9:
					return 2;
				case 10:
					return 8;
				case 11:
					return 12;
				case 12:
					return 7;
				case 13:
					return 1;
				default:
					return 0;
			}
		}
	}
}
