// Stand-in for TMPro.TMP_InputField (TextMesh Pro): holds the typed text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }

        public void SetTextWithoutNotify(string input) => text = input;
    }
}
