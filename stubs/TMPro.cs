// Stand-in for the TextMesh Pro text component: a text and a colour; the text is written out through
// the host when it is shown or changed while shown.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        [SerializeField] private string _text;
        [SerializeField] private Color _color = Color.white;

        public Color color { get => _color; set => _color = value; }

        private void OnEnable() => EngineHost.Show(this, _text);
        private void OnDisable() => EngineHost.Hide(this);

        public string text
        {
            get => _text;
            set
            {
                _text = value;
                EngineHost.Show(this, value);
            }
        }
    }
}
