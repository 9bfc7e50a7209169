/*
 * Sets up Tapjoy's Unity bridge once per run. It installs the Android bindings, forwards scene
 * load and unload events to UnityDependency, and supplies delegates for scene count, scene lookup
 * by index and JSON serialization.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


namespace TapjoyUnity.Internal {
    public sealed class TapjoyUnityInit : MonoBehaviour {
        /// <summary>
        /// The flag is static and shared by all instances, so a copy in a reloaded scene skips
        /// setup; otherwise each scene event would be forwarded twice.
        /// </summary>
        static bool initialized = false;

        void Awake() {
            if (!initialized) {
                initialized = true;

                // Install Android API bindings
                ApiBindingAndroid.Install();

                SceneManager.sceneLoaded += (scene, mode) => {
                    // The load mode is passed as an int, so Single arrives as 0 and Additive as 1.
                    UnityDependency.OnSceneLoaded(scene, scene.buildIndex, scene.name, scene.path, (int)mode);
                };

                SceneManager.sceneUnloaded += (scene) => {
                    UnityDependency.OnSceneUnloaded(scene, scene.buildIndex, scene.name, scene.path);
                };

                // Setup UnityDependencies 
                UnityDependency.sceneCount = () => { return SceneManager.sceneCount; };
                UnityDependency.GetSceneAt = (index) => { return SceneManager.GetSceneAt(index); };
                UnityDependency.ToJson = JsonUtility.ToJson;
            }
        }

    }
}
