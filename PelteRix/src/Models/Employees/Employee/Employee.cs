/*
 * Employee read from XML: attributes fill the scalar fields and repeated Element children fill the
 * list. Each setter skips unchanged values and otherwise raises PropertyChanged with the property
 * name, so bound views refresh only on real changes. BackgroundColor starts transparent and
 * carries no XML mapping attribute.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using PelteRix.Models.Employees.Employee.Element;
using Xamarin.Forms;

namespace PelteRix.Models.Employees.Employee
{
    /// <summary>
    /// XmlRoot names the element only when an Employee is the document root.
    /// </summary>
    [XmlRoot(ElementName = "Employee")]
    public class Employee : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after the backing field changes; handlers receive the name from nameof, so
        /// renaming a property keeps its notifications in step.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual, so a subclass can intercept change notifications; the null-conditional call
        /// does nothing when no handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private List<Element.Element> element;

        /// <summary>
        /// Each repeated Element child element becomes one item of this list.
        /// </summary>
        [XmlElement(ElementName ="Element")]
        public List<Element.Element> Element
        {
            get { return element; }
            set
            {
                // object.Equals on lists compares references. Assigning a different list with the
                // same items still notifies, while changing the existing list in place never does.
                if (object.Equals(this.Element, value)) return;
                element = value;
                // The notification fires only after the field is assigned, so a handler that reads
                // Element sees the new list.
                OnPropertyChanged(nameof(Element));
            }
        }

        private string uniqueID;

        /// <summary>
        /// UniqueID and the string fields after it are read from XML attributes on the Employee
        /// element, not from child elements.
        /// </summary>
        [XmlAttribute(AttributeName = "UniqueID")]
        public string UniqueID
        {
            get { return uniqueID; }
            set
            {
                // The ordinal comparison is case-sensitive and treats null and empty as different:
                // changing "abc" to "ABC" notifies, while setting the same text again does not.
                if (String.Equals(uniqueID, value, StringComparison.Ordinal)) return;
                uniqueID = value;
                OnPropertyChanged(nameof(UniqueID));
            }
        }

        private string firstName;

        [XmlAttribute(AttributeName = "FirstName")]
        public string FirstName
        {
            get { return firstName; }
            set
            {
                if (String.Equals(firstName, value, StringComparison.Ordinal)) return;
                firstName = value;
                OnPropertyChanged(nameof(FirstName));
            }
        }

        private string lastName;

        [XmlAttribute(AttributeName = "LastName")]
        public string LastName
        {
            get { return lastName; }
            set
            {
                if (String.Equals(lastName, value, StringComparison.Ordinal)) return;
                lastName = value;
                OnPropertyChanged(nameof(LastName));
            }
        }

        private string badgeNumber;

        [XmlAttribute(AttributeName = "BadgeNumber")]
        public string BadgeNumber
        {
            get { return badgeNumber; }
            set
            {
                if (String.Equals(badgeNumber, value, StringComparison.Ordinal)) return;
                badgeNumber = value;
                OnPropertyChanged(nameof(BadgeNumber));
            }
        }

        private string company;

        [XmlAttribute(AttributeName = "Company")]
        public string Company
        {
            get { return company; }
            set
            {
                if (String.Equals(company, value, StringComparison.Ordinal)) return;
                company = value;
                OnPropertyChanged(nameof(Company));
            }
        }

        private string trade;

        [XmlAttribute(AttributeName = "Trade")]
        public string Trade
        {
            get { return trade; }
            set
            {
                if (String.Equals(trade, value, StringComparison.Ordinal)) return;
                trade = value;
                OnPropertyChanged(nameof(Trade));
            }
        }

        private string image;

        [XmlAttribute(AttributeName = "Image")]
        public string Image
        {
            get { return image; }
            set
            {
                if (String.Equals(image, value, StringComparison.Ordinal)) return;
                image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        private string status;

        [XmlAttribute(AttributeName = "Status")]
        public string Status
        {
            get { return status; }
            set
            {
                if (String.Equals(status, value, StringComparison.Ordinal)) return;
                status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        private string lastUpdateDate;

        [XmlAttribute(AttributeName = "LastUpdateDate")]
        public string LastUpdateDate
        {
            get { return lastUpdateDate; }
            set
            {
                if (String.Equals(lastUpdateDate, value, StringComparison.Ordinal)) return;
                lastUpdateDate = value;
                OnPropertyChanged(nameof(LastUpdateDate));
            }
        }

        private string lastUpdateTime;

        [XmlAttribute(AttributeName = "LastUpdateTime")]
        public string LastUpdateTime
        {
            get { return lastUpdateTime; }
            set
            {
                if (String.Equals(lastUpdateTime, value, StringComparison.Ordinal)) return;
                lastUpdateTime = value;
                OnPropertyChanged(nameof(LastUpdateTime));
            }
        }

        private string tagID;

        [XmlAttribute(AttributeName = "TagID")]
        public string TagID
        {
            get { return tagID; }
            set
            {
                if (String.Equals(tagID, value, StringComparison.Ordinal)) return;
                tagID = value;
                OnPropertyChanged(nameof(TagID));
            }
        }

        Color backgroundColor;
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set
            {
                // Color equality compares components, so assigning an equal colour raises nothing.
                if (this.backgroundColor == value) return;
                this.backgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        public Employee()
        {
            // The field is set directly rather than through the setter, so construction raises no
            // PropertyChanged.
            this.backgroundColor = Color.Transparent;
        }
    }
}
