/*
 * Scene marker component that carries an itemId, with a static lookup that scans scene objects for
 * a matching id.
 */
using UnityEngine;
using System.Linq;
using JalriNor.Unity3d;

class ZGDfiHiScriptItem :
    MonoBehaviour
{
    public string itemId;

    void Start ()
    {
    }

    public static ZGDfiHiScriptItem FindItemById (string id)
    {
        ZGDfiHiScriptItem response = null;

        var scriptItems = UGameObjectExt.FindSceneObjectsComponents<ZGDfiHiScriptItem>();

        var itemsWithId = scriptItems.Where(xItem => xItem.itemId == id);

        // First throws when no item has the id; with duplicates, the first one found wins.
        response = itemsWithId.First();

        return response;
    }
}
