// Stand-in for TMPro.TMP_Dropdown (TextMesh Pro): the options, the chosen value and its change event.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable] public class OptionData { public string text; }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] private int m_Value;

        public bool IsExpanded { get; private set; }

        public int value
        {
            get => m_Value;
            set
            {
                int old = m_Value;
                SetValueWithoutNotify(value);
                if (m_Value != old) onValueChanged.Invoke(m_Value);
            }
        }

        /// <summary>
        /// Shows no caption here; TextMesh Pro also refreshes the displayed option.
        /// </summary>
        public void SetValueWithoutNotify(int input) => m_Value = Math.Max(0, Math.Min(input, options.Count - 1));

        public void AddOptions(List<string> options)
        {
            foreach (string option in options) this.options.Add(new OptionData { text = option });
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
        }

        /// <summary>
        /// Only clears the flag; TextMesh Pro also closes the open list.
        /// </summary>
        public void Hide() => IsExpanded = false;
    }
}
