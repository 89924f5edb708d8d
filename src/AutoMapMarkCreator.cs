/*
 * Spawns the map mark prefab as a child on Awake, restyles its first child SpriteRenderer with the
 * set sprite, scale, tint and z angle when an icon is assigned, then removes this creator
 * component. MapMark moves itself, each time it is enabled, to local height MapHeight minus 5 from
 * the minimap controller, or keeps 50 when there is none.
 */
using UnityEngine;

public class AutoMapMarkCreator : MonoBehaviour {
	//prefab
	public MapMark mapMarkPrefab;
	[Header("Map Mark Icon: ")]
	public Sprite icon;
	public float zAngle = 0;
	public Vector3 iconScale = new Vector3(1, 1, 1);
	[Header("Additional parameters: ")]
	public Color iconColor = Color.white;
    
	void Awake()
	{
		if(mapMarkPrefab) {
			MapMark mapMark = Instantiate(mapMarkPrefab, transform);
			if(mapMark) {
				SpriteRenderer renderer = mapMark.GetComponentInChildren<SpriteRenderer>();
				if(renderer && icon) {
					renderer.sprite = icon;
					renderer.transform.localScale = iconScale;
					renderer.color = iconColor;
					// A zero angle keeps the prefab's own rotation.
					if(zAngle != 0) {
						Vector3 angle = renderer.transform.eulerAngles;
						angle.z = zAngle;
						renderer.transform.eulerAngles = angle;
					}
				}
			}
			Destroy(this);
		}
	}
}
public class MapMark : MonoBehaviour {
	private Transform selfTransform;
	private float height = 50;

	private void Awake () {
		selfTransform = transform;
	}
		
	private void OnEnable() {
		if (MinimapController.Instance) {
			height = MinimapController.Instance.MapHeight - 5;
		}
		selfTransform.localPosition = new Vector3(0, height, 0);
	}
        
}
