/*
 * Holds integer counters and two text fields, each with a private backing field and a public
 * property. Every setter stores the new value and then raises PropertyChanged with that property's
 * name, so listeners such as WPF data bindings learn of each assignment. No setter compares the
 * old and new values, so writing the same value again still raises the event. No validation is
 * applied. Counters start at 0 and the strings at null until assigned.
 */
using System;
using System.ComponentModel;


namespace FrozenBeverageShaverBlender
{
    /// <summary>
    /// This class holds all the counters and version information reported back from the machine
    /// </summary>
    public class SystemStatus : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The event is raised only when a handler is attached, which avoids a
        /// NullReferenceException when nothing has subscribed. The name passed in must match a
        /// property name exactly, or a listener keyed on that name will not refresh.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private int _InterfaceVersion;
        public int InterfaceVersion
        {
            get { return _InterfaceVersion; }
            set
            {
                // The value is stored before the event is raised, so a handler that reads
                // InterfaceVersion during the event sees the new value. Every setter below keeps
                // the same order.
                _InterfaceVersion = value;
                NotifyPropertyChanged("InterfaceVersion");
            }
        }

        /// <summary>
        /// Stays null until assigned. The setter also accepts null and still raises the event.
        /// </summary>
        private String _SerialNumber;
        public String SerialNumber
        {
            get { return _SerialNumber; }
            set
            {
                _SerialNumber = value;
                NotifyPropertyChanged("SerialNumber");
            }
        }

        private String _ControllerVersion;
        public String ControllerVersion
        {
            get { return _ControllerVersion; }
            set
            {
                _ControllerVersion = value;
                NotifyPropertyChanged("ControllerVersion");
            }
        }

        private int _DrinkCount;
        public int DrinkCount
        {
            get { return _DrinkCount; }
            set
            {
                // There is no range check, so a negative or any other int is stored as given.
                _DrinkCount = value;
                NotifyPropertyChanged("DrinkCount");
            }
        }

        private int _BlenderOvertempCount;
        public int BlenderOvertempCount
        {
            get { return _BlenderOvertempCount; }
            set
            {
                _BlenderOvertempCount = value;
                NotifyPropertyChanged("BlenderOvertempCount");
            }
        }

        private int _ShaverOvertempCount;
        public int ShaverOvertempCount
        {
            get { return _ShaverOvertempCount; }
            set
            {
                _ShaverOvertempCount = value;
                NotifyPropertyChanged("ShaverOvertempCount");
            }
        }

        private int _MainOvertempCount;
        public int MainOvertempCount
        {
            get { return _MainOvertempCount; }
            set
            {
                _MainOvertempCount = value;
                NotifyPropertyChanged("MainOvertempCount");
            }
        }

        private int _BlenderLockCount;
        public int BlenderLockCount
        {
            get { return _BlenderLockCount; }
            set
            {
                _BlenderLockCount = value;
                NotifyPropertyChanged("BlenderLockCount");
            }
        }

        private int _ShaverLockCount;
        public int ShaverLockCount
        {
            get { return _ShaverLockCount; }
            set
            {
                _ShaverLockCount = value;
                NotifyPropertyChanged("ShaverLockCount");
            }
        }

        private int _LidIceFault;
        public int LidIceFault
        {
            get { return _LidIceFault; }
            set
            {
                _LidIceFault = value;
                NotifyPropertyChanged("LidIceFault");
            }
        }

        private int _Error;
        public int Error
        {
            get { return _Error; }
            set
            {
                _Error = value;
                // Nothing at compile time checks this literal against the property name, so it
                // must be changed by hand if the property is renamed.
                NotifyPropertyChanged("Error");
            }
        }

    }
}
