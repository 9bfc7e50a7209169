/*
 * Keeps the camera trailing a target object through a level. Start picks a horizontal offset from
 * the screen's aspect ratio, and a right-hand limit and a floor from the saved level index, then
 * places the camera and records its gaps to the target. Update follows the target using those gaps
 * until the camera drops below the floor. The offset and limits are static fields, so their values
 * carry across scene loads.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    private static float firstOffsetX = 6.5f;
    private static float maxCameraPosX = 38.0f;
    private static float minCameraPosY = -18.0f;
    public GameObject targetObject;

    private float distanceToTargetX;
    private float distanceToTargetY;

    bool bIsStopCamera;
    // Use this for initialization
    void Start () {
        
		float width = Screen.width;
		float height = Screen.height;
		float ratio = height / width;
		// A height-to-width ratio of 0.75 or more, such as 1024x768, selects 4.2. That makes
		// opticalDiffX 2.3, so level 1's limit becomes 37.8 + 2.3 = 40.1.
		if (ratio >= 0.75f) {
			firstOffsetX = 4.2f;
		}
		float opticalDiffX = 6.5f - firstOffsetX;

        int level = PlayerPrefs.GetInt(LevelSelectController.kCurrentGameLevel);
        if (level == 0) {
            maxCameraPosX = 31.6f;
            minCameraPosY = -15.0f;
        } else if (level == 1) {
            maxCameraPosX = 37.8f;
            minCameraPosY = -18.0f;
        } else if (level == 2) {
            maxCameraPosX = 50.0f;
            minCameraPosY = -20.0f;
        }
        maxCameraPosX += opticalDiffX;
        Debug.Log("============screenWidth = " + Screen.width);
        Debug.Log("============screenHeight = " + Screen.height);

        transform.position = new Vector3(firstOffsetX, transform.position.y, transform.position.z);
        distanceToTargetX = transform.position.x - targetObject.transform.position.x;
        distanceToTargetY = transform.position.y - targetObject.transform.position.y;
    }
	
	// Update is called once per frame
	void Update () {
        if (!bIsStopCamera) {
            float currTargetPosX = targetObject.transform.position.x;
            float currTargetPosY = targetObject.transform.position.y;
            Vector3 newPos = transform.position;
            if (currTargetPosX >= firstOffsetX && newPos.x < maxCameraPosX)
            {
                // distanceToTargetX equals firstOffsetX minus the target's starting x, so this is
                // just the distance the target has travelled from its start. The camera's x only
                // follows once the target passes firstOffsetX and while the camera is short of the
                // limit.
                newPos.x = currTargetPosX - firstOffsetX + distanceToTargetX;
            }
            
            newPos.y = currTargetPosY + distanceToTargetY;
            transform.position = newPos;
            if (newPos.y < minCameraPosY) {
                // Nothing clears this flag, so once the camera is below the floor it stays put for
                // the rest of the scene.
                bIsStopCamera = true;
            }
        }
    }
}
