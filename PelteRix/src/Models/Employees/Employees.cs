using System.Collections.Generic;
using System.Xml.Serialization;

namespace PelteRix.Models.Employees
{
    /// <summary>
    /// The employee table sync: repeated Employee rows directly under the root.
    /// </summary>
    [XmlRoot(ElementName = "Employees")]
    public class Employees
    {
        [XmlElement(ElementName = "Employee")]
        public List<Employee.Employee> Employee { get; set; }

        [XmlAttribute(AttributeName = "xalan", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xalan { get; set; }
    }
}
