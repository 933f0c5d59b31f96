/*
 * Holds one DataServer per value of ZPhotonServerRegion, each paired with a name key read from the
 * Photon server data. The list is filled in Start, so before that count is 0 and every lookup
 * returns null.
 */
using System.Collections.Generic;
using UnityEngine;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiMenuDataStorageServer : MonoBehaviour
{
    public class DataServer
    {
        private readonly JalriNor.Photon.ZPhotonServerRegion _serverRegion;
        private readonly string _nameKey;

        public DataServer(JalriNor.Photon.ZPhotonServerRegion serverRegion, string nameKey)
        {
            _serverRegion = serverRegion;
            _nameKey = nameKey;
        }

        public JalriNor.Photon.ZPhotonServerRegion serverRegion { get { return _serverRegion; } }
        public string nameKey { get { return _nameKey; } }
    }

    private readonly List<DataServer> _data = new List<DataServer>();

    public void Start()
    {
        foreach (JalriNor.Photon.ZPhotonServerRegion serverRegion in System.Enum.GetValues(typeof(JalriNor.Photon.ZPhotonServerRegion)))
        {
            // Looks up each region's name key by the region's enum id under the Photon server data
            // key.
            string nameKey = ZDataUtility.GetValue<string>(TalmeTro.ZDataKey.dataPhotonServers, FF.Utility.ZEnumUtility.ToEnumId(serverRegion), TalmeTro.ZDataKey.serverNameKey);
            var element = new DataServer(serverRegion, nameKey);
            _data.Add(element);
        }
    }

    public DataServer this[JalriNor.Photon.ZPhotonServerRegion serverRegion]
    {
        get
        {
            // Returns the first entry with that region, or null when none matches.
            return _data.Find(item => item.serverRegion == serverRegion);
        }
    }

    public int count { get { return _data.Count; } }

    /// <summary>
    /// Treats index as the enum's underlying value, not as a list position. Index 2 finds the
    /// region whose value is 2, and an index matching no region returns null.
    /// </summary>
    public DataServer GetElementAtIndex(int index)
    {
        JalriNor.Photon.ZPhotonServerRegion serverRegion = (JalriNor.Photon.ZPhotonServerRegion)index;
        DataServer data = this[serverRegion];
        return data;
    }
}
