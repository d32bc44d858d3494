/*
 * Reads a license through an xcjfowhl reader that is given the caller's context and this reader's
 * Settings. When the type lookup returns no xcjfowea, the reader uses Client directly. Otherwise
 * Client is wrapped in an xcjfowei, and that xcjfowea is passed the returned license or the
 * exception, along with the handler's gvdeicdz.
 */
namespace HardwareIdSdk {
using System;
    sealed class AlternateLicenseReader : LicenseReader {
        
        public override xcjfowbz ReadLicense(string name, xcjfowcg context, Type type, object instance) {
            xcjfowhl reader = new xcjfowhl();
            reader.dxcwopgr = context;
            reader.dxcwopgq = Settings;
            xcjfowea library;
            if ((library = (xcjfowea)xcjfowcz.qtebpicz.vpuxkyng(typeof(xcjfowea))) == null) {
                reader.dxcwopgp = Client;
                return reader.jckevaxz(name, type, instance);
            }
            return ReadWithLibrary(reader, library, name, type, instance);
        }

        private xcjfowbz ReadWithLibrary(xcjfowhl reader, xcjfowea library, string name, Type type, object instance) {
            xcjfowei requestHandler = new xcjfowei(Client);
            reader.dxcwopgp = requestHandler;
            try {
                var fio = reader.jckevaxz(name, type, instance);
                if (fio != null) {
                    library.ytressbg(fio, requestHandler.gvdeicdz);
                }
                return fio;
            }
            catch (Exception exception) {
                // A failure's license comes from the exception's Data and is null when none was
                // attached. The bare throw then rethrows the same exception object.
                var fio = LicenseExceptionData.GetLicense(exception);
                library.ytressbh(exception, fio, requestHandler.gvdeicdz);
                throw;
            }
        }
    }
}
