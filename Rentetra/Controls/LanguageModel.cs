/*
 * One bindable language entry: each property setter stores its value and then raises
 * PropertyChanged with that property's name, so a bound list row updates its name, code or check
 * mark when the property is set.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Rentetra.Controls
{
    /// <summary>
    /// One language of the language list; IsSelected shows its check mark.
    /// </summary>
    public class LanguageModel : INotifyPropertyChanged
    {
        private string _name;
        private string _code;
        private bool _isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged(); }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged(); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// CallerMemberName fills in the calling setter's name; the event is raised even when the
        /// new value equals the old one.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
