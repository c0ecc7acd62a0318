// Stand-in for the Post-processing Stack v1, UnityEngine.PostProcessing (engine not available here): no effects are drawn.
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : Object
    {
    }

    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
