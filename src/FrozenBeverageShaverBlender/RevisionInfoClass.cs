using System.Windows; // for dependency objects.

namespace FrozenBeverageShaverBlender
{
    /// <summary>
    /// This class is used to hold the revision text
    /// for display in the Config Tool
    /// </summary>
    public class RevisionInfoClass 
    {
        private string _revision = "Rev 4.20";

        public string Revision
        {
            get { return _revision; }
            set
            {
                _revision = value;
            }
        }
    }
}
