using UnityEngine;

namespace EveryPang.OutGame {
    /// <summary>
    /// Start and Update are empty, so this component adds no behaviour at run time.
    /// </summary>
    public class uToggleBtn : MonoBehaviour {

        // Use this for initialization
        void Start() {

        }
        
        // Update is called once per frame
        void Update() {

        }
    }
}
