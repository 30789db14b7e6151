/*
 * Links a student to a group with an optional number and status, both serialized as string
 * attributes. The number round-trips through int parsing, the status is written as its
 * description, and the group is written only as its id. A static converter maps imported Polish
 * status text onto the enum.
 */
using System;
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    public class StudentGroup
    {
		private int? number;

		private StudentStatus? status;

		private Group group;

		[XmlIgnore]
		public int? Number
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}

		/// <summary>
		/// A missing number is written as an empty string, because Nullable.ToString returns ""
		/// when there is no value. Reading turns empty back into null and parses anything else with
		/// int.Parse, which throws on non-numeric text.
		/// </summary>
		[XmlAttribute("number")]
		public string NumberAsString
		{
			get
			{
				return number.ToString();
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					number = null;
					return;
				}
				number = int.Parse(value);
			}
		}

		[XmlIgnore]
		public StudentStatus? Status
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
			}
		}

		[XmlAttribute("status")]
		public string StudentStatusAsString
		{
			get
			{
				return status.ToDescription();
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					status = null;
				}
			}
		}

		[XmlIgnore]
		public Group Group
		{
			get
			{
				return group;
			}
			set
			{
				group = value;
			}
		}

		/// <summary>
		/// Written only when Group is set, so a membership without a number still exports the id
		/// of its group.
		/// </summary>
		[XmlAttribute("id")]
		public string GroupIdAsString
		{
			get
			{
				if (group == null)
				{
					return null;
				}
				return group.Id.ToString();
			}
			set
			{
			}
		}

		/// <summary>
		/// Matching is on lower-cased text, so "Absolwent" becomes Graduate; unlisted or empty text
		/// gives null.
		/// </summary>
		public static StudentStatus? ConvertStringToStudentStatus(string text)
		{
			StudentStatus? result = null;
			if (text != string.Empty)
			{
				switch (text.ToLower())
				{
				case "uczeń":
					result = StudentStatus.Pupil;
					break;
				case "absolwent":
					result = StudentStatus.Graduate;
					break;
				case "przekazany":
					result = StudentStatus.Transferred;
					break;
				case "skreślony":
					result = StudentStatus.Deleted;
					break;
				}
			}
			return result;
		}
	}
}
