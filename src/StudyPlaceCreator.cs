/*
 * Awake spawns the study place as a child, placed 0.05 up and 0.6 forward for an armchair or 0.1
 * otherwise, then passes isArmChair on to its ArmChairObject.
 */
using UnityEngine;

public class StudyPlaceCreator : MonoBehaviour
{
    public Transform studyPlacePrefab;
    public bool isArmChair;

    void Awake()
    {
        if (studyPlacePrefab)
        {
            var sp = Instantiate(studyPlacePrefab, transform);
            if (sp)
            {
                sp.localRotation = Quaternion.identity;
                sp.localPosition = new Vector3(0, 0.05f, isArmChair ? 0.6f : 0.1f);

                var chairObject = sp.GetComponent<ArmChairObject>();
                if (chairObject)
                {
                    chairObject.isArmChair = isArmChair;
                }
            }
        }
    }
}
