/*
 * Getters for device identifiers and OS extra info, each returning a string.
 */
namespace utility.systeminfo {
    public interface ISystemInfo {

        string getDeviceId();

        string getAndroidId();

        string getMEID();

        string getMAC();

        string getOSExtra();
    }
}
