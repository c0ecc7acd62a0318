/*
 * Unity component that only holds a program type string on a tab object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ElraVex
{
    public class TA_ProgramTab : MonoBehaviour
    {
        public string programType;
    }
}
