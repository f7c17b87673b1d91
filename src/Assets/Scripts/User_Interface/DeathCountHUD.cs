/*
 * Shows the shared total death count in this object's Text, refreshed once every 30 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeathCountHUD : MonoBehaviour {
    int totalDeathCount;

    // Update is called once per frame
    void Update () {
        if (Time.frameCount % 30 == 0) {
            totalDeathCount = CrossSceneScript.crossSceneDataControl.totalDeathCount;
            GetComponent<Text>().text = totalDeathCount.ToString();
        }
    }
}
