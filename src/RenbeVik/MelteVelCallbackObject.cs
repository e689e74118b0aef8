using UnityEngine;

namespace RenbeVik
{
    /// <summary>
    /// A GameObject of the given name that holds the MelteVelCallbackQueue. Release destroys it.
    /// </summary>
    public class MelteVelCallbackObject
    {
        private GameObject gameObject;
        public MelteVelCallbackQueue _CallbackQueue;

        public MelteVelCallbackObject(string name)
        {
            gameObject = new GameObject(name);
            _CallbackQueue = gameObject.AddComponent<MelteVelCallbackQueue>();
        }

        public void Release()
        {
            Object.Destroy(gameObject);
        }
    }
}
