/*
 * An OpenInstall bridge whose calls do nothing, used on platforms other than Android and iOS.
 */
using UnityEngine;

namespace sdk.openinstall {
    public class OpenInstallStandalone : IOpenInstall {
        public void reqInstallData() {
        }

        public void reportRegister() {
        }
    }
}
