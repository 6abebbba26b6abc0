/*
 * Gives each MonoBehaviour subclass a lazily found scene singleton: the first read of Instance
 * searches the scene for an object of type T and caches it.
 */
using UnityEngine;

 public abstract class BaseManager<T>: MonoBehaviour where T: BaseManager<T>
    {

        private static T instance;   

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
						// When no object is found, a message is logged and null is returned; the
						// field stays null, so the next read searches again.
						if(instance == null)
						{
							Debug.Log("not found Object "+ typeof(T));
						}
                }  
                return instance;
            }
        }
    }
