// Stands in for UnityEngine.SystemInfo: the device id (Engine.DeviceId, else a hash of the machine name and the save
// folder: each save folder is its own phone).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (Engine.DeviceId != null) return Engine.DeviceId;
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "|" + Path.GetFullPath(Engine.PersistentPath)));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }
}
