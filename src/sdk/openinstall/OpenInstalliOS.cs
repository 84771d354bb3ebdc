/*
 * Forwards each OpenInstall call to a native function linked into the iOS player. The functions
 * are bound through DllImport with the "__Internal" library name, which resolves symbols in the
 * app binary itself.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace sdk.openinstall {
    public class OpenInstalliOS : IOpenInstall {

        [DllImport("__Internal", EntryPoint = "nativeReqInstallData")]
        extern private static void nativeReqInstallData();

        [DllImport("__Internal", EntryPoint = "nativeReportRegister")]
        extern private static void nativeReportRegister();

        public void reqInstallData() {
            nativeReqInstallData();
        }

        public void reportRegister() {
            nativeReportRegister();
        }
    }
}
