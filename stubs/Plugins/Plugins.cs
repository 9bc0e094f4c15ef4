// Stand-ins for the phone plugins: text-to-speech (TextSpeech), native popups
// (TheNextFlow.UnityPlugins) and the Android toast helper (ToastMessage). None reaches a phone: each
// writes what the phone would say or show to the output log.
using System;
using UnityEngine;

namespace TextSpeech {
    public class TextToSpeech {
        /// <summary>The plugin's object is in the scene from the start; Init starts the voice.</summary>
        public static TextToSpeech instance = new TextToSpeech();

        public static void Init() { }

        public void Setting(string language, float pitch, float rate) => Engine.Show("voice: " + language);
        public void StartSpeak(string message) => Engine.Show("said: " + message);
        public void StopSpeak() { }
    }
}

namespace TheNextFlow.UnityPlugins {
    public class MobileNativePopups {
        /// <summary>Shows the alert; the player's tap on its button runs onCancel.</summary>
        public static void OpenAlertDialog(string title, string message, string cancel, Action onCancel) {
            Engine.Show($"popup: {title} | {message} [{cancel}]");
            onCancel?.Invoke();
        }
    }
}

public class ToastMessage {
    private static ToastMessage instance;

    public static ToastMessage Instance => instance ?? (instance = new ToastMessage());

    public void ShowToastOnUiThread(string toastString) => Engine.Show("toast: " + toastString);
}
