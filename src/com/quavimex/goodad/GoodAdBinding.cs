/*
 * Static facade that maps each public ad request to a static method of one Android Java plugin
 * class, found by name through AndroidJavaClass. Each call creates the class wrapper, invokes one
 * no-argument static method and disposes the wrapper through using, so no Java reference is kept
 * between calls.
 */
using UnityEngine;

namespace com.quavimex.goodad
{
	public class GoodAdBinding : MonoBehaviour
	{

		public static void InitializeSetting ()
		{
			_Init ();
		}

		public static void showFullscreen () {
			_Show ();
		}

		public static void showMovie () {
			_ShowMovie ();
		}

		public static void showDefault () {
            _ShowDefault ();
		}

        public static void showDefaultCallback()
        {
            _ShowDefaultCallback();
        }

		private static void _Init (){
			// Registers the plugin's events, and GoodAdInitial runs it before its first show
			// request on each path.
			using(AndroidJavaClass ajc = new AndroidJavaClass("com.example.quavimex.samplelib.goodADSamplePlugin"))
			{
				ajc.CallStatic("registerEvent");
			}
		}

		private static void _Show (){
			using(AndroidJavaClass ajc = new AndroidJavaClass("com.example.quavimex.samplelib.goodADSamplePlugin"))
			{
				ajc.CallStatic("showGoodAdFullScreen");
			}
		}

		private static void _ShowMovie (){
			using(AndroidJavaClass ajc = new AndroidJavaClass("com.example.quavimex.samplelib.goodADSamplePlugin"))
			{
				ajc.CallStatic("showGoodAdVideo");
			}
		}

        private static void _ShowDefault ()
        {
            using(AndroidJavaClass ajc = new AndroidJavaClass("com.example.quavimex.samplelib.goodADSamplePlugin"))
            {
                ajc.CallStatic("showGoodAd");
            }
        }

        /// <summary>
        /// Java entry point distinct from the plain default ad, used by the Android wake-up path
        /// after registration.
        /// </summary>
        private static void _ShowDefaultCallback ()
        {
            using(AndroidJavaClass ajc = new AndroidJavaClass("com.example.quavimex.samplelib.goodADSamplePlugin"))
            {
                ajc.CallStatic("showGoodAdWithSimpleCallBack");
            }
        }

		private static void _Destroy ()
		{
		}
	}
}
