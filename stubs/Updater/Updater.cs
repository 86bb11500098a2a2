// Stand-in for the update client and its server (outside code, not part of this suite).
// It contacts no server: Update only raises EndUpdating, so the launcher's menu is enabled again.
using System;

namespace Updater
{
    public class ServerInfo
    {
        public string serverUrl;
        public string requireUpdate;
        public string requireInstaller;
        public string deleteInstaller;
        public string requireMD5;

        public ServerInfo(string serverUrl, string requireUpdate, string requireInstaller, string deleteInstaller, string requireMD5)
        {
            this.serverUrl = serverUrl;
            this.requireUpdate = requireUpdate;
            this.requireInstaller = requireInstaller;
            this.deleteInstaller = deleteInstaller;
            this.requireMD5 = requireMD5;
        }
    }

    public class FileVersion
    {
        public string name;
        public string version;

        public FileVersion(string name, string version)
        {
            this.name = name;
            this.version = version;
        }
    }

    public class UpdateManager
    {
        public event EventHandler EndUpdating;

        public UpdateManager(ServerInfo serverInfo, int loginID, string loginCompany, string loginPassword, FileVersion[] programVersions, string[] datafileVersions, string dllDirectory, string dataDirectory, int retryMax)
        {
        }

        public void Update(bool needResponse)
        {
            EndUpdating?.Invoke(this, EventArgs.Empty);
        }
    }
}
