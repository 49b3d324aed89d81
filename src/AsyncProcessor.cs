using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// A MonoBehaviour for the menu to run coroutines on.
    /// </summary>
    public class AsyncProcessor : MonoBehaviour
    {
    }
}
