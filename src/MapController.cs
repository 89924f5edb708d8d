/*
 * Drives a top-down map camera and keeps a static instance of itself. It derives the zoom limit
 * and camera height from two corner transforms and handles touch pan and pinch zoom while the
 * minimap menu state is active. MenuManager's setStateAction calls OpenMiniMap, which sets the
 * open flag and recentres the camera on the player. It also forwards the open state to
 * MinimapController through openMinimapAction. Each open frame clamps the orthographic size to
 * minZoom..maxZoom and keeps the camera inside the corner rectangle.
 */
using Invector.CharacterController;
using System;
using UnityEngine;

public class MapController : MonoBehaviour
{
    /// <summary>
    /// Returns the MapController that last ran Initialize, or null.
    /// </summary>
    public static MapController Instance
    {
        get
        {
            if (instance != null)
            {
                return instance;
            }
            else return null;
        }
    }

    static MapController instance;

    public float minZoom;

    /// <summary>
    /// Half the shorter side of the corner rectangle, set by RecalculateSettings. Example: corners
    /// 200 apart in x and 120 apart in z give 60.
    /// </summary>
    [NonSerialized]
    public float maxZoom;

    public Transform clampCamLeftBottom;

    public Transform clampCamRightTop;

    public float screenScale;

    public float camSpanSpeed = 2f;

    public float perspectiveZoomSpeed = 0.5f;  // The rate of change of the field of view in perspective mode.

    public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.

    public Camera mapCamera;

    /// <summary>
    /// Camera height minus twice its near clip plane. Example: a camera at y 100 with a near plane
    /// of 0.3 gives 99.4.
    /// </summary>
    internal float cameraHeight;

    Transform mapCameraTransform;

    Vector3 mouseStartPos;

    /// <summary>
    /// Ensures the setup in Initialize runs only once, however often it is called.
    /// </summary>
    [NonSerialized]
    bool initialized = false;

    bool isMiniMapOpened = false;

    public MenuManager menuManager;

    MinimapController minimapCtrl;


    public Action<bool> openMinimapAction;

    public void Awake()
    {
        Initialize();

        if (!menuManager && MenuManager.Instance)
        {
            menuManager = MenuManager.Instance;
        }

        if (menuManager)
        {
            menuManager.setStateAction += OpenMiniMap;
        }

        if (mapCameraTransform)
        {
            minimapCtrl = mapCameraTransform.GetComponent<MinimapController>();

            if (minimapCtrl)
            {
                // Passes each open and close to the controller on the map camera.
                openMinimapAction += minimapCtrl.SetMinimapState;
            }
        }
    }

    void OpenMiniMap(MenuState state)
    {
        // Any state other than Minimap closes the map, so Update stops reading touches.
        if(state == MenuState.Minimap)
        {
            isMiniMapOpened = true;
            OnOpen();
        }
        else
        {
            isMiniMapOpened = false;
        }

        if (openMinimapAction != null)
        {
            openMinimapAction(isMiniMapOpened);
        }
    }

    public void Initialize()
    {
        if (!initialized)
        {
            // Singleton.
            if (instance == null || instance != this)
            {
                instance = this;
            }

            // Bounds init.
            RecalculateSettings();

            initialized = true;

            // mapCamera and both corner transforms must be assigned before this setup.
            // mapCameraTransform is set here before OnOpen, which moves it.
            mapCameraTransform = mapCamera.transform;

            OnOpen();
        }
    }

    public void RecalculateSettings()
    {
        screenScale = Screen.height;

        maxZoom = Mathf.Min(Mathf.Abs(clampCamRightTop.position.x - clampCamLeftBottom.position.x),
            Mathf.Abs(clampCamRightTop.position.z - clampCamLeftBottom.position.z)) / 2;

        cameraHeight = mapCamera.transform.position.y - mapCamera.nearClipPlane * 2;
    }

    public float GetMapCameraHeight()
    {
        RecalculateSettings();

        return cameraHeight;
    }


    public void OnOpen()
    {
        if (initialized && vThirdPersonController.instance)
        {
            // The camera position comes from the player's position passed through XZ. Calling
            // Update directly applies the clamps only when the open flag is set, as OpenMiniMap
            // does just before this call; Render then draws one frame immediately.
            mapCameraTransform.position = vThirdPersonController.instance.transform.position.XZ(mapCameraTransform.position);
            Update();
            mapCamera.Render();
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
        if (isMiniMapOpened)
        {
            // Pinch example: fingers 300 px apart last frame and 250 px now give a difference of
            // 50. With orthoZoomSpeed 0.5 the size grows by 25, so pinching in zooms out and
            // spreading zooms in.
            if (Input.touchCount == 2)
            {
                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag =
                    (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                // Change the orthographic size based on the change in distance between the touches.
                mapCamera.orthographicSize += deltaMagnitudeDiff * orthoZoomSpeed;
            }
            else if (Input.touchCount == 1)
            {
                var touch = Input.GetTouch(0);
                //When drag with one touch.
                var span = touch.deltaPosition;
                // Pan speed scales with the current zoom relative to maxZoom. Example: with
                // camSpanSpeed 2, a 10 px drag moves 20 units at full zoom-out and 10 units at
                // half size. The camera moves opposite to the drag.
                span *= (camSpanSpeed * mapCamera.orthographicSize / maxZoom);
                mapCameraTransform.position -= new Vector3(span.x, 0, span.y);
            }
            // Applied on every frame while the map is open, even without touches.
            mapCamera.orthographicSize = Mathf.Clamp(mapCamera.orthographicSize, minZoom, maxZoom);

            //Clamp camera position.
            Vector3 pos = mapCameraTransform.position;
            // Keeps a margin of one orthographic size from each corner. Since maxZoom is half the
            // shorter side, the range cannot invert as long as the right-top corner has the larger
            // x and z.
            pos.x = Mathf.Clamp(pos.x, clampCamLeftBottom.position.x + mapCamera.orthographicSize,
                clampCamRightTop.position.x - mapCamera.orthographicSize);
            pos.z = Mathf.Clamp(pos.z, clampCamLeftBottom.position.z + mapCamera.orthographicSize,
                clampCamRightTop.position.z - mapCamera.orthographicSize);
            mapCameraTransform.position = pos;
        }
    }
}
