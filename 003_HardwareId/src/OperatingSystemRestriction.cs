/*
 * A restriction with type id "0x0002" that checks its caption against the operating system names
 * from the IEnvironmentInfo service in the validation context. The caption may list several names
 * separated by commas or semicolons. If any one matches, ignoring case, the base expiration check
 * decides the result. Version is stored and reported when read, but Validate does not use it.
 */
using System;
using System.Collections.Generic;
using System.Management;

internal sealed class OperatingSystemRestriction : Restriction {
    private string caption;

    private string version;

    public override string TypeId {
        get {
            return "0x0002";
        }
    }

    public string Caption {
        get {
            NotifyAccess(TypeId, "Caption");
            return caption;
        }
        set {
            caption = value;
        }
    }

    public string Version {
        get {
            NotifyAccess(TypeId, "Version");
            return version;
        }
        set {
            version = value;
        }
    }

    /// <summary>
    /// Returns 3 when no listed name matches. Otherwise it returns what Restriction.Validate gives,
    /// 0 or 2. A null context, or a context without the environment service, throws.
    /// </summary>
    public override int Validate(IValidationContext context, Type type, object instance) {
        if (context == null) {
            throw new ArgumentNullException("");
        }
        IEnvironmentInfo environment = (IEnvironmentInfo)context.GetService(typeof(IEnvironmentInfo));
        if (environment == null) {
            throw new InvalidOperationException("");
        }
        IEnumerable<string> operatingSystems = environment.OperatingSystems;
        // Reads the field rather than the Caption property, so validating raises no access
        // notification.
        string text = caption;
        // An empty caption or a null list of systems skips the operating system check completely.
        if (!string.IsNullOrEmpty(text) && operatingSystems != null) {
            bool flag = false;
            string[] array = text.Split(',', ';');
            int i;
            for (i = 0; i < array.Length; i++) {
                string text2 = array[i];
                if (text2 == null) {
                    continue;
                }
                text2 = text2.Trim();
                foreach (string item in operatingSystems) {
                    if (string.Equals(item, text2, StringComparison.OrdinalIgnoreCase)) {
                        flag = true;
                        break;
                    }
                }
                if (flag) {
                    break;
                }
            }
            // i equals array.Length only if the loop ended without a break, that is, with no
            // match. For example, "Windows 10; Windows 11" checked against a list holding only
            // "Linux" returns 3.
            if (i == array.Length) {
                return 3;
            }
        }
        return base.Validate(context, type, instance);
    }
}
