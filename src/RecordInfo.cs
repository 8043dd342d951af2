/*
 * Saves and restores transform hierarchies. RecordUtil.Serialized walks a transform and its
 * children depth first into nested RecordData, holding world position and rotation, local scale
 * and, for renderers, lightmap index and scale-offset. Deserialize writes the same fields back,
 * pairing children by index. RecordInfo attaches a prefab id to an object and hands both
 * directions to RecordUtil.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordInfo : MonoBehaviour {
    public int prefabId;
    [HideInInspector]
    public bool isInViewRect;

    public RecordData Serialized() {
        return RecordUtil.Serialized(transform, prefabId);
    }

    public void Deserialize(RecordData info) {
        RecordUtil.Deserialize(transform, info);
    }
}

[System.Serializable]
public class LightmapData {
    public Vector4 lightmapTilingOffset;
    public int lightmapIndex;
}

[System.Serializable]
public class RecordData {
    public int prefabId;
    public Vector3 position;
    public Vector3 localScale;
    public Quaternion rotation;
    public LightmapData lightmap;
    public List<RecordData> childData;
    public bool isActive;
}

public class RecordUtil {
    public static RecordData Serialized(Transform trans, int prefabId) {
        RecordData data = new RecordData();
        data.prefabId = prefabId;
        data.position = trans.position;
        data.rotation = trans.rotation;
        data.localScale = trans.localScale;
        if (trans.gameObject.GetComponent<Renderer>() != null) {
            data.lightmap = new LightmapData();
            data.lightmap.lightmapIndex = trans.gameObject.GetComponent<Renderer>().lightmapIndex;
            data.lightmap.lightmapTilingOffset = trans.gameObject.GetComponent<Renderer>().lightmapScaleOffset;
        }
        data.childData = new List<RecordData>();
        for (int i = 0; i < trans.childCount; i++) {
            // Child records carry the root's prefabId rather than one of their own.
            data.childData.Add(Serialized(trans.GetChild(i), prefabId));
        }
        return data;
    }

    public static void Deserialize(Transform trans, RecordData info) {
        trans.position = info.position;
        trans.rotation = info.rotation;
        trans.localScale = info.localScale;
        // Needs lightmap data wherever the target has a renderer. Serialized records that data
        // when the saved object at the same place had a renderer.
        if (trans.gameObject.GetComponent<Renderer>() != null) {
            trans.gameObject.GetComponent<Renderer>().lightmapIndex = info.lightmap.lightmapIndex;
            trans.gameObject.GetComponent<Renderer>().lightmapScaleOffset = info.lightmap.lightmapTilingOffset;
        }
        // Children are paired by position and the loop stops at the shorter list, so extra
        // children on either side are left untouched or ignored.
        for (int i = 0; i < trans.childCount && i < info.childData.Count; i++) {
            Deserialize(trans.GetChild(i), info.childData[i]);
        }
    }
}
