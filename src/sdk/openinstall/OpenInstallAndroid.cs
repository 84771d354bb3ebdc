/*
 * Forwards each OpenInstall call, through AndroidJavaClass, to a static method of the same name on
 * the Java class given to the constructor.
 */
using UnityEngine;

namespace sdk.openinstall {
    public class OpenInstallAndroid : IOpenInstall {
        private AndroidJavaClass _java;

        public OpenInstallAndroid(string fullyQualifiedClass) {
            _java = new AndroidJavaClass(fullyQualifiedClass);
        }

        public void reqInstallData() {
            _java.CallStatic("reqInstallData");
        }

        public void reportRegister() {
            _java.CallStatic("reportRegister");
        }
    }
}
