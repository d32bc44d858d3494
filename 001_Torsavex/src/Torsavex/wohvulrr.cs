/*
 * License factory that uses an injected factory first and falls back to its base-class defaults.
 * It attaches itself as listener to each feature, field and restriction it returns. Their
 * notifications reach Update, which, unless suspended, appends this instance's source string and
 * forwards them to the tracker registered in LicenseServices.Current.
 */
using System.Collections.Generic;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        sealed class wohvulrr : wohvulrt, IObjectListener
        {
            ILicenseFactory factory;
            string source;
            bool suspended;

            public string maaeqkyw
            {
                get { return source; }
            }

            public wohvulrr(ILicenseFactory factory, string source)
            {
                this.factory = factory;
                this.source = source;
            }

            public override Feature CreateFeature(string name)
            {
                // A null factory and a null result from the factory both fall through to the base
                // implementation.
                Feature feature = (factory == null) ? null : factory.CreateFeature(name);
                if (feature == null)
                {
                    feature = base.CreateFeature(name);
                }

                feature.Attach(this);
                return feature;
            }

            public override Field CreateField(string name)
            {
                Field field = (factory == null) ? null : factory.CreateField(name);
                if (field == null)
                {
                    field = base.CreateField(name);
                }

                field.Attach(this);
                return field;
            }

            public override Restriction CreateRestriction(string name)
            {
                Restriction restriction = (factory == null) ? null : factory.CreateRestriction(name);
                if (restriction == null)
                {
                    restriction = base.CreateRestriction(name);
                }

                // The base returns null for restriction names it does not know, so only a non-null
                // restriction is attached.
                if (restriction != null)
                {
                    restriction.Attach(this);
                }

                return restriction;
            }

            /// <summary>
            /// Signature providers are passed through without a listener being attached.
            /// </summary>
            public override ISignatureProvider CreateSignatureProvider(string name)
            {
                ISignatureProvider provider = (factory == null) ? null : factory.CreateSignatureProvider(name);
                if (provider != null)
                {
                    return provider;
                }

                return base.CreateSignatureProvider(name);
            }

            /// <summary>
            /// Sets the suspend flag; while it is set, Update drops notifications until nxqqbgmu
            /// clears it.
            /// </summary>
            public void nxqqbgmt()
            {
                suspended = true;
            }

            public void nxqqbgmu()
            {
                suspended = false;
            }

            public void Update(IObservableObject sender, params object[] args)
            {
                if (suspended)
                {
                    return;
                }

                // The tracker is looked up on each call, so when none is registered the
                // notification is skipped.
                wohvulrl tracker = (wohvulrl)LicenseServices.Current.GetService(typeof(wohvulrl));
                if (tracker != null)
                {
                    List<object> values = new List<object>(args);
                    // The source goes last because wohvulrn.Update reads the third argument as the
                    // license id; a notification with name and value becomes name, value, source.
                    values.Add(maaeqkyw);
                    ((IObjectListener)tracker).Update(sender, values.ToArray());
                }
            }
        }
    }
}
