// Stands in for Unity's UI, event system, audio mixer and Animator, which can't run here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The states and their clip lengths in seconds, handed in by whoever builds the scene;
        // they stand for the Animator Controller asset.
        public readonly Dictionary<string, float> states = new Dictionary<string, float>();
        private float _playedAt;

        public string state { get; private set; }

        public static int StringToHash(string name) => name.GetHashCode();

        public bool HasState(int layerIndex, int stateID) => states.Keys.Any(s => StringToHash(s) == stateID);

        public void Play(string stateName, int layer)
        {
            state = stateName;
            _playedAt = Engine.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = (Engine.time - _playedAt) / states[state] };
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
        public float maxValue = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // The exposed parameters' values.
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
    }
}
