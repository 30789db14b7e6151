/*
 * Describes a room with a text description and a lazily created list of lessons that can be looked
 * up by lesson number and weekday.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
	[XmlRoot("room")]
	public class Room : SimpleItem
	{
		private string description;

		private List<Lesson> lessons;

		[XmlAttribute("description")]
		public string Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}

		[XmlIgnore]
		public List<Lesson> Lessons
		{
			get
			{
				if (lessons == null)
				{
					lessons = new List<Lesson>();
				}
				return lessons;
			}
		}

		/// <summary>
		/// Returns the first lesson whose number and day both match, or null when none does.
		/// </summary>
		public Lesson GetLesson(int number, DayOfWeek dayOfWeek)
		{
			if (!Lessons.Exists(l => l.Number == number && l.Day == dayOfWeek))
			{
				return null;
			}
			return Lessons.Find(l => l.Number == number && l.Day == dayOfWeek);
		}
	}
}
