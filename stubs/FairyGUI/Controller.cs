// Stand-in for FairyGUI.Controller: a component's named pages, one selected at a time; children shown per page follow it.
using System.Collections.Generic;

namespace FairyGUI
{
    public class Controller
    {
        int _selectedIndex;
        internal readonly List<string> _pageNames = new List<string>();

        public string name;
        public GComponent parent { get; internal set; }

        /// <summary>The selected page; -1 when there are no pages. Out of range values are ignored.</summary>
        public int selectedIndex
        {
            get { return _pageNames.Count == 0 ? -1 : _selectedIndex; }
            set
            {
                if (value >= 0 && value < _pageNames.Count)
                    _selectedIndex = value;
            }
        }

        public string selectedPage { get { return _pageNames.Count == 0 ? null : _pageNames[_selectedIndex]; } }
    }
}
