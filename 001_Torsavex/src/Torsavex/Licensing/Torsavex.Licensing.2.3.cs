/*
 * Reads keys from text and turns each into key objects, and also links the framework's license
 * context to this library's context and collects report sections. PemKeyReader uses the base
 * reader's qyqouetq to get one object with a label (bukiprjg), name/value headers (bukiprjh) and
 * content bytes (bukiprji). It then sends that object to a private-key, generic public-key or RSA
 * public-key builder based on the label. LicenseContextAdapter hands service lookups and saved
 * keys to a System.ComponentModel.LicenseContext, using an optional fallback context. Each
 * ReportSection keeps a shared data object and an error list, and subclasses fill the data in
 * ugpalnma.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Torsavex.Licensing
{
	internal sealed class PemKeyReader : kubsflst
	{
		public PemKeyReader(TextReader reader)
			: base(reader)
		{
		}

		/// <summary>
		/// Returns null when the base reader yields no object, and throws IOException naming the
		/// label when no branch matches.
		/// </summary>
		public object ReadKey()
		{
			kubsflsr pemObject = qyqouetq();
			if (pemObject == null)
			{
				return null;
			}
			// The suffix test runs before the exact comparisons, so any label with this suffix
			// takes the private-key path.
			if (pemObject.bukiprjg.EndsWith(kubsflzz.faodgjsb("", 60269)))
			{
				return ReadPrivateKey(pemObject);
			}
			string type = pemObject.bukiprjg;
			if (type == kubsflzz.faodgjsb("", 62709))
			{
				return ReadPublicKey(pemObject);
			}
			if (type == kubsflzz.faodgjsb("", 58604))
			{
				return ReadRsaPublicKey(pemObject);
			}
			throw new IOException(kubsflzz.faodgjsb("", 61233) + pemObject.bukiprjg);
		}

		private kubsfltl ReadRsaPublicKey(kubsflsr pemObject)
		{
			kubsflzg rsaPublicKey = kubsflzg.khyfwelw(kubsflvz.iogqcree(pemObject.bukiprji));
			// The first argument, false, marks this as a public key, as at the other kubsflut
			// constructions.
			return new kubsflut(false, rsaPublicKey.xqdexqay, rsaPublicKey.xqdexqaz);
		}

		private kubsfltl ReadPublicKey(kubsflsr pemObject)
		{
			return kubsflti.txtrubso(pemObject.bukiprji);
		}

		private object ReadPrivateKey(kubsflsr pemObject)
		{
			// Removes as many trailing characters as the fixed string has and trims the rest to
			// get the prefix that picks the branch. For example, a 20-character label and a
			// 9-character string leave the first 11 characters.
			string text = pemObject.bukiprjg.Substring(0, pemObject.bukiprjg.Length - kubsflzz.faodgjsb("", 60983).Length).Trim();
			byte[] content = pemObject.bukiprji;
			IDictionary dictionary = new Dictionary<object, object>();
			// If a header name repeats, the last value wins. A missing header reads back as null
			// through the IDictionary indexer.
			foreach (kubsflsq item in pemObject.bukiprjh)
			{
				dictionary[item.dkkxjige] = item.dkkxjigf;
			}
			string text2 = (string)dictionary[kubsflzz.faodgjsb("", 59075)];
			// This rejection happens outside the try, so the NotSupportedException reaches the
			// caller unwrapped.
			if (text2 == kubsflzz.faodgjsb("", 60996))
			{
				throw new NotSupportedException(kubsflzz.faodgjsb("", 58596));
			}
			try
			{
				kubsflwe sequence = (kubsflwe)kubsflvz.iogqcree(content);
				kubsfltl publicKey;
				kubsfltl privateKey;
				if (text == kubsflzz.faodgjsb("", 60646))
				{
					// The RSA branch requires vpvpqosr to be exactly 9 and throws otherwise.
					if (sequence.vpvpqosr != 9)
					{
						throw new InvalidOperationException(kubsflzz.faodgjsb("", 58314));
					}
					kubsflzp rsaKey = new kubsflzp(sequence);
					publicKey = new kubsflut(false, rsaKey.npaukoht, rsaKey.npaukohu);
					// The public half reuses the first two of the eight values that build the
					// private key.
					privateKey = new kubsfluu(rsaKey.npaukoht, rsaKey.npaukohu, rsaKey.npaukohv, rsaKey.npaukohw, rsaKey.npaukohx, rsaKey.npaukohy, rsaKey.npaukohz, rsaKey.npaukoia);
				}
				else if (text == kubsflzz.faodgjsb("", 58434))
				{
					kubsflzk ecKey = new kubsflzk(sequence);
					kubsflzc parameters = new kubsflzc(kubsflzb.agwmgkuv, (kubsflvu)ecKey.tpijorar());
					privateKey = kubsflth.pubahevp(new kubsflzo(parameters, ecKey.xkxjrfef()));
					kubsflxa publicPoint = ecKey.tpijoraq();
					// If no public point is stored, the public key is derived from the private key
					// instead.
					if (publicPoint != null)
					{
						publicKey = kubsflti.txtrubsp(new kubsflze(parameters, publicPoint.rnhuyrnw()));
					}
					else
					{
						publicKey = kubsflvg.eeanuxcd((kubsfluz)privateKey);
					}
				}
				else if (text.Length == 0)
				{
					// An empty prefix returns only the private key, not a pair.
					return kubsflth.pubahevp(kubsflzo.owoqxspo(sequence));
				}
				else
				{
					throw new ArgumentException(kubsflzz.faodgjsb("", 57700) + text, kubsflzz.faodgjsb("", 57960));
				}
				return new kubsfltm(publicKey, privateKey);
			}
			catch (IOException)
			{
				throw;
			}
			catch (Exception ex)
			{
				throw new InvalidOperationException(kubsflzz.faodgjsb("", 61718) + text + kubsflzz.faodgjsb("", 59682) + ex.ToString());
			}
		}
	}

	internal sealed class LicenseContextAdapter : ILicenseContext, ILicenseServiceProvider
	{
		private ILicenseContext fallbackContext;

		private readonly System.ComponentModel.LicenseContext licenseContext;

		private ContextSettings settings;

		public string ContextName
		{
			get
			{
				// Any mode other than Runtime gives the first fixed name.
				if (licenseContext.UsageMode != System.ComponentModel.LicenseUsageMode.Runtime)
				{
					return kubsflzz.faodgjsb("", 62869);
				}
				return kubsflzz.faodgjsb("", 58753);
			}
		}

		public ILicenseContext FallbackContext
		{
			get
			{
				return fallbackContext;
			}
			set
			{
				fallbackContext = value;
			}
		}

		public ContextSettings Settings
		{
			get
			{
				// While a fallback is set, its settings hide this adapter's own, even ones
				// assigned through the setter.
				if (fallbackContext != null)
				{
					return fallbackContext.Settings;
				}
				return settings;
			}
			set
			{
				settings = value;
			}
		}

		public LicenseContextAdapter(System.ComponentModel.LicenseContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException(kubsflzz.faodgjsb("", 60524));
			}
			licenseContext = context;
			settings = new ContextSettings();
		}

		public object GetService(Type serviceType)
		{
			// The wrapped context is asked first, and the fallback only when it returns null.
			object service = licenseContext.GetService(serviceType);
			if (service != null)
			{
				return service;
			}
			ILicenseContext fallback = FallbackContext;
			if (fallback != null)
			{
				return fallback.GetService(serviceType);
			}
			return null;
		}

		public string LoadLicenseKey(Type type)
		{
			// Passes null as the assembly, so the wrapped context uses its own default lookup.
			return licenseContext.GetSavedLicenseKey(type, null);
		}

		public void SaveLicenseKey(Type type, string key)
		{
			licenseContext.SetSavedLicenseKey(type, key);
		}
	}

	internal sealed class EnvironmentReportSection : ReportSection
	{
		private EnvironmentReportOptions options;

		public EnvironmentReportSection(kubsflpv data, EnvironmentReportOptions reportOptions)
			: base(data)
		{
			options = reportOptions;
		}

		public override void ugpalnma()
		{
			// Application name and version are recorded only when the service is registered. The
			// debugger and process entries are always written.
			IEnvironmentInformation environmentInformation = LicenseServices.Current.GetService(typeof(IEnvironmentInformation)) as IEnvironmentInformation;
			if (environmentInformation != null)
			{
				Data.xnquphli(kubsflzz.faodgjsb("", 59723), environmentInformation.ApplicationName);
				Data.xnquphli(kubsflzz.faodgjsb("", 59683), environmentInformation.ApplicationVersion);
			}
			Data.xnquphlg(kubsflzz.faodgjsb("", 62868), System.Diagnostics.Debugger.IsAttached);
			Process currentProcess = Process.GetCurrentProcess();
			// options.CollectLoadeModules is passed on to control whether loaded modules are
			// included.
			Data.xnquphlg(kubsflzz.faodgjsb("", 57843), kubsflqn.ueopxmmb(currentProcess, options.CollectLoadeModules));
		}
	}

	internal abstract class ReportSection : kubsflov
	{
		private kubsflpv data;

		private readonly List<kubsflpv> errors;

		public List<kubsflpv> Errors => errors;

		public kubsflpv Data => data;

		public ReportSection(kubsflpv sectionData)
		{
			data = sectionData;
			errors = new List<kubsflpv>();
		}

		protected void WriteErrors(kubsflpv target)
		{
			// The errors entry is written only when at least one error was recorded.
			if (Errors.Count > 0)
			{
				target.xnquphlg(kubsflzz.faodgjsb("", 61844), Errors);
			}
		}

		protected void AddError(Exception exception)
		{
			// A failure while converting the exception is swallowed, so recording an error never
			// throws.
			try
			{
				Errors.Add(kubsflqn.ueopxmly(exception, false, true));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Each subclass fills Data here.
		/// </summary>
		public abstract void ugpalnma();
	}

	internal sealed class PlaceholderReportSection : ReportSection
	{
		public PlaceholderReportSection(kubsflpv data)
			: base(data)
		{
		}

		/// <summary>
		/// Adds nothing to Data.
		/// </summary>
		public override void ugpalnma()
		{
		}
	}

	internal sealed class ReservedReportSection : ReportSection
	{
		public ReservedReportSection(kubsflpv data)
			: base(data)
		{
		}

		/// <summary>
		/// Also adds nothing to Data.
		/// </summary>
		public override void ugpalnma()
		{
		}
	}
}
