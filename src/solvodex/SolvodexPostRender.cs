/*
 * Empty component in the solvodex namespace, with no fields or behaviour.
 */
using UnityEngine;
using solvodex;

namespace solvodex
{
    public class SolvodexPostRender : MonoBehaviour
    {
    }
}
