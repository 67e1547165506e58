/*
 * A base for model objects that notify bindings of property changes and track edits. Each instance
 * gets a fresh GUID string as its ID and starts as Neu, and both members have internal setters.
 */
using Caliburn.Micro;
using System.Runtime.CompilerServices;

namespace LANMEVEX.DAL.Models
{
    public abstract class ModelBase : PropertyChangedBase
    {
        private string _id;
        private Stati _status;

        public ModelBase()
        {
            ID = System.Guid.NewGuid().ToString();
            Status = Stati.Neu;
        }

        public string ID
        {
            get { return _id; }
            internal set { _id = value; }
        }

        public Stati Status
        {
            get { return _status; }
            internal set { _status = value; }
        }

        /// <summary>
        /// Returns false and raises nothing when the value equals the old one, with null handled by
        /// Equals. Otherwise it stores the value, notifies, and moves only Aktuell to Geaendert. A
        /// Neu object therefore stays Neu after edits.
        /// </summary>
        protected bool SetProperty<T>(
            ref T storage, 
            T value, 
            [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;

            storage = value;
            NotifyOfPropertyChange(propertyName);

            // A property named Status never bumps the status itself.
            if (propertyName != nameof(Status))
            {
                if (Status == Stati.Aktuell)
                {
                    Status = Stati.Geaendert;
                    NotifyOfPropertyChange(nameof(Status));
                }
            }

            return true;
        }
    }
}
