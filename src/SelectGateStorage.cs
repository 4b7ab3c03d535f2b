/*
 * Loads the SelectGateData JSON text asset from Resources with LitJson, keeps the whole document
 * in data and its gateItem node in gateItemList, and can write data back to the Resources folder
 * as JSON.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using Object = UnityEngine.Object;

public class SelectGateStorage
{
    private JsonData data;
    public JsonData gateItemList = new JsonData();
  
    public void ReadJsonData()
    {
        TextAsset text_asset = Resources.Load<TextAsset>("json/SelectGateData");
        string text_data = text_asset.text;
        data = JsonMapper.ToObject(text_data); //解析json
        gateItemList = data["gateItem"];

    }
    public void WriteJsonData()
    {
        File.WriteAllText(Application.dataPath + "/Resources/json/SelectGateData.json", JsonMapper.ToJson(data));
    }

}
