using UnityEngine;

public class TextLocalizator : MonoBehaviour
{
}
