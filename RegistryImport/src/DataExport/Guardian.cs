/*
 * Models a guardian for XML export. Typed values, a nullable kinship and a nullable legal flag,
 * sit in private fields and reach XmlSerializer through string attribute properties that convert
 * them. Address attributes are flattened onto the guardian element by forwarding each one to
 * Address. Linked students are written as a nested guardian_students array, and a static converter
 * turns imported Polish kinship text into the enum.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
	[XmlRoot("guardian")]
	public class Guardian : Person
	{
		private GuardianKinship? kinship;

		private bool? legal;

		private string education;

		private string profession;

		private List<GuardianStudent> students;

		[XmlIgnore]
		public GuardianKinship? Kinship
		{
			get
			{
				return kinship;
			}
			set
			{
				kinship = value;
			}
		}

		/// <summary>
		/// Left out when no kinship is set, because a null attribute value is not written;
		/// otherwise the enum's description text is used.
		/// </summary>
		[XmlAttribute("kinship")]
		public string KinshipAsString
		{
			get
			{
				if (!kinship.HasValue)
				{
					return null;
				}
				return kinship.ToDescription();
			}
			set
			{
			}
		}

		[XmlIgnore]
		public bool? Legal
		{
			get
			{
				return legal;
			}
			set
			{
				legal = value;
			}
		}

		/// <summary>
		/// Writes "true" or "false", since bool.ToString gives "True" and the result is lowered.
		/// Reading turns a missing or empty attribute into null and otherwise uses bool.Parse,
		/// which throws FormatException for anything but true or false in any letter case.
		/// </summary>
		[XmlAttribute("legal")]
		public string LegalAsString
		{
			get
			{
				if (!legal.HasValue)
				{
					return null;
				}
				return legal.ToString().ToLower();
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					legal = null;
					return;
				}
				legal = bool.Parse(value);
			}
		}

		[XmlAttribute("education")]
		public string Education
		{
			get
			{
				return education;
			}
			set
			{
				education = value;
			}
		}

		[XmlAttribute("profession")]
		public string Profession
		{
			get
			{
				return profession;
			}
			set
			{
				profession = value;
			}
		}

		/// <summary>
		/// This and the following address attributes have no backing fields of their own; each one
		/// reads and writes the matching member of Address.
		/// </summary>
		[XmlAttribute("city")]
		public string City
		{
			get
			{
				return Address.City;
			}
			set
			{
				Address.City = value;
			}
		}

		[XmlAttribute("street")]
		public string Street
		{
			get
			{
				return Address.Street;
			}
			set
			{
				Address.Street = value;
			}
		}

		[XmlAttribute("house_number")]
		public string HouseNumber
		{
			get
			{
				return Address.HouseNumber;
			}
			set
			{
				Address.HouseNumber = value;
			}
		}

		[XmlAttribute("flat_number")]
		public string FlatNumber
		{
			get
			{
				return Address.FlatNumber;
			}
			set
			{
				Address.FlatNumber = value;
			}
		}

		[XmlAttribute("post_code")]
		public string PostCode
		{
			get
			{
				return Address.PostCode;
			}
			set
			{
				Address.PostCode = value;
			}
		}

		[XmlAttribute("post_office")]
		public string PostOffice
		{
			get
			{
				return Address.PostOffice;
			}
			set
			{
				Address.PostOffice = value;
			}
		}

		[XmlAttribute("community")]
		public string Community
		{
			get
			{
				return Address.Community;
			}
			set
			{
				Address.Community = value;
			}
		}

		[XmlAttribute("district")]
		public string District
		{
			get
			{
				return Address.District;
			}
			set
			{
				Address.District = value;
			}
		}

		[XmlAttribute("province")]
		public string Province
		{
			get
			{
				return Address.Province;
			}
			set
			{
				Address.Province = value;
			}
		}

		[XmlAttribute("country")]
		public string Country
		{
			get
			{
				return Address.Country;
			}
			set
			{
				Address.Country = value;
			}
		}

		/// <summary>
		/// Created on first read, so callers can add students without a null check.
		/// </summary>
		[XmlIgnore]
		public List<GuardianStudent> Students
		{
			get
			{
				if (students == null)
				{
					students = new List<GuardianStudent>();
				}
				return students;
			}
		}

		/// <summary>
		/// Returns the raw field, which stays null until Students is first read, so a guardian
		/// whose list was never touched writes no guardian_students element.
		/// </summary>
		[XmlArray("guardian_students")]
		[XmlArrayItem("bind_student")]
		public List<GuardianStudent> StudentsToExport
		{
			get
			{
				return students;
			}
		}

		/// <summary>
		/// Compares lower-cased text, so "Ojciec" gives Father and "MATKA" gives Mother. Empty or
		/// unrecognised text gives null, and null text throws at ToLower.
		/// </summary>
		public static GuardianKinship? ConvertStringToGuardianKinship(string text)
		{
			GuardianKinship? result = null;
			if (text != string.Empty)
			{
				if (string.Compare(text.ToLower(), "ojciec") == 0)
				{
					result = GuardianKinship.Father;
				}
				else if (string.Compare(text.ToLower(), "matka") == 0)
				{
					result = GuardianKinship.Mother;
				}
			}
			return result;
		}
	}
}
