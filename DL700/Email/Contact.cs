/*
 * A serializable contact record holding first and last name, display name, email and phone, each
 * starting as an empty string. The typed Equals compares only the Email values, using
 * culture-sensitive String.CompareTo. Clone builds a new Contact with the same five values.
 * ToString renders the display name followed by the email address in angle brackets.
 */
using System;
using System.Xml.Serialization;

namespace LORRIRIA.Email
{
    [Serializable]
    public class Contact : System.IEquatable<Contact>, System.ICloneable
    {
        private System.String _first;
        private System.String _last;
        private System.String _display;
        private System.String _email;
        private System.String _phone;


        public Contact()
        {
            First = Last = Display = Email = Phone = System.String.Empty;
        }

        public System.String First
        {
            get
            {
                return this._first;
            }
            set
            {
                this._first = value;
            }
        }

        public System.String Last
        {
            get
            {
                return this._last;
            }
            set
            {
                this._last = value;
            }
        }

        public System.String Display
        {
            get
            {
                return this._display;
            }
            set
            {
                this._display = value;
            }
        }

        public System.String Email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
            }
        }

        public System.String Phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                this._phone = value;
            }
        }

        /// <summary>
        /// Used in the components to the Recipients ListBox in EmailSettings.
        /// </summary>
        public override System.String ToString()
        {
            return System.String.Format("{0} <{1}>", this.Display, this.Email);
        }

        /// <summary>
        /// Two contacts with the same email and different names count as equal. The comparison is
        /// case-sensitive, so emails that differ only in case are not equal.
        /// </summary>
        public System.Boolean Equals(Contact other)
        {
            return this.Email.CompareTo(other.Email) == 0;
        }

        public System.Object Clone()
        {
            // Strings are immutable, so copying the references gives a clone that changes
            // independently of the original.
            var clone = new Contact();
            clone.First = this.First;
            clone.Last = this.Last;
            clone.Display = this.Display;
            clone.Email = this.Email;
            clone.Phone = this.Phone;
            return clone;
        }
    }
}
