// Stand-in for the TextMesh Pro text component: a text and a colour, written out through the host.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        [SerializeField] private string _text;
        [SerializeField] private Color _color = Color.white;

        public Color color { get => _color; set => _color = value; }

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
