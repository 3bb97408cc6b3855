/*
 * Declares an empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

namespace CyvoTro.GooglePlayGameServices
{
    public class GCAdapter : MonoBehaviour
    {
    }
}
