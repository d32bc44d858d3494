using System;
using System.Collections.Generic;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    internal class FileManagerDetector
    {
        private object syncRoot;
        private int? detectedCode;
        private List<string> candidates;

        public virtual bool IsAvailable
        {
            get
            {
                return DetectedCode != 0;
            }
        }

        public virtual string Name
        {
            get
            {
                int code = DetectedCode - 1;
                if (code >= 0 && code < Candidates.Count)
                {
                    return Candidates[code];
                }
                return string.Empty;
            }
        }

        private int DetectedCode
        {
            get
            {
                if (detectedCode == null)
                {
                    lock (syncRoot)
                    {
                        detectedCode = Detect();
                    }
                }
                return detectedCode.Value;
            }
        }

        private List<string> Candidates
        {
            get
            {
                if (candidates == null)
                {
                    candidates = new List<string>
                    {
                        "kde-open.desktop", "gvfs-open.desktop", "kfmclient_fm.desktop", "kfmclient.desktop", "gvfs-open.desktop",
                        "nautilus.desktop", "File Manager - Caja"
                    };
                }
                return candidates;
            }
        }

        public FileManagerDetector()
        {
            syncRoot = new object();
        }

        protected virtual int Detect()
        {
            var code = 0;
            try
            {
                var browserRuntimeInfo = xcjfowcz.qtebpicz.abngxtld<xcjfowcu>();
                if (browserRuntimeInfo != null)
                {
                    code = FindCandidate(browserRuntimeInfo.wyptfgfo);
                    if (code == 0)
                    {
                        code = FindCandidate(browserRuntimeInfo.wyptfgfp);
                    }
                }
                var use = Environment.GetEnvironmentVariable("ENABLE_XDG_OPEN");
                if (!string.IsNullOrEmpty(use))
                {
                    if (string.Equals(use, "none", StringComparison.OrdinalIgnoreCase))
                    {
                        code = FindCandidate("gvfs-open.desktop");
                    }
                }
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("KDE_SESSION_UID"))
                    || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("KDE_FULL_SESSION")))
                {
                    code = FindCandidate("kde-open.desktop");
                }
            }
            catch (Exception)
            { }
            return code;
        }

        protected int FindCandidate(string name)
        {
            return Candidates.FindIndex(x => name.IndexOf(x, StringComparison.OrdinalIgnoreCase) != -1) + 1;
        }
    }
}
