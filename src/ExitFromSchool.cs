/*
 * Removes a pupil that enters this trigger while escaping from school and still alive. Each place
 * in SimpleBotsController first drops the pupil, then its GameObject is destroyed; pupils in other
 * states, or dead ones, are ignored.
 */
using UnityEngine;

public class ExitFromSchool : MonoBehaviour
{
    void Awake()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        var pupil = other.GetComponent<Pupil>();

        if (pupil && pupil.pupilState == PupilState.EscapeFromSchool && !pupil.isDead)
        {
            if (SimpleBotsController.Instance)
            {
                foreach (ObjectPlace place in SimpleBotsController.Instance.places)
                {
                    place.RemovePupil(pupil);
                }
            }
            Destroy(pupil.gameObject);
        }
    }
}
