/*
 * Each frame, shows btn1 and btn2 while at least one menu object is itself active, and hides them
 * otherwise; null entries are skipped. Because activeSelf is read, a menu under an inactive parent
 * still counts as open.
 */
using UnityEngine;

namespace MenuUtility
{
    public class ShowHide : MonoBehaviour
    {
        public GameObject[] menu;
        public GameObject btn1;
        public GameObject btn2;
        private bool isAnyMenuOpen;

        void Update()
        {
            isAnyMenuOpen = false;

            foreach (GameObject g in menu)
            {
                if (g != null && g.activeSelf)
                {
                    isAnyMenuOpen = true;
                }
            }

            if (isAnyMenuOpen)
            {
                // Checking the current state first means SetActive is called only on a change.
                if (btn1 != null && !btn1.activeSelf)
                {
                    btn1.SetActive(true);
                }
                if (btn2 != null && !btn2.activeSelf)
                {
                    btn2.SetActive(true);
                }
            }
            else
            {
                if (btn1 != null && btn1.activeSelf)
                {
                    btn1.SetActive(false);
                }
                if (btn2 != null && btn2.activeSelf)
                {
                    btn2.SetActive(false);
                }
            }
        }
    }
}
