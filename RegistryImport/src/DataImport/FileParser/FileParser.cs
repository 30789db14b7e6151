using System;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System.Collections.Generic;
using RegistryImport.DataExport;
using href.Utils;

namespace RegistryImport.DataImport.FileParser
{
    /// <summary>
    /// Абстрактный класс для парсинга исходных данных
    /// </summary>
    public abstract class FileParser : IFileParser
    {

        #region Переменные класса
        
        private Dictionary<string, string> levelGroupNames;
        private string classGroupNamePrefix;
        private bool checkDataSourcesConnections;
        
        private int dataUniqueId;

        private RegistryImport.DataExport.Data dataContainer;

        private string unknownSchoolGroup;

        private int lastError;
        
        private IList<object> unrecognizedData;
         
        #endregion


        #region Конструктор

        /// <summary>
        /// The seed is the last number already in use, so the first id handed out is dataUniqueId +
        /// 1. With the default 0, ids start at 1.
        /// </summary>
        public FileParser(RegistryImport.DataExport.Data dataContainer, int dataUniqueId = 0)
        {
            this.dataContainer = dataContainer;
            this.dataUniqueId = dataUniqueId;
            lastError = 0;
        }
 
        #endregion


        #region Свойства
        
        /// <summary>
        /// Имена (наименования) компонент предметов учебного плана
        /// </summary>
        public Dictionary<string, string> LevelGroupNames
        {
            get
            {
                // The dictionary is created on first read, so PrepareLevelGroup can call
                // TryGetValue even when no names were configured.
                if (levelGroupNames == null)
                {
                    levelGroupNames = new Dictionary<string, string>();
                }

                return levelGroupNames;
            }

            set
            {
                levelGroupNames = value;
            }
        }

        /// <summary>
        /// Префикс группы класса
        /// </summary>
        public string ClassGroupNamePrefix
        {
            get
            {
                return classGroupNamePrefix;
            }

            set
            {
                classGroupNamePrefix = value;
            }
        }

        /// <summary>
        /// Проверять подключение к БД (true - да/false - нет)
        /// </summary>
        public bool CheckDataSourcesConnections
        {
            get
            {
                return checkDataSourcesConnections;
            }

            set
            {
                checkDataSourcesConnections = value;
            }
        }

        /// <summary>
        /// Уникальный номер для идентификации групп (например, групп будущих экспортируемых объектов)
        /// </summary>
        public int DataUniqueId
        {
            get
            {
                return dataUniqueId;
            }
            set
            {
                dataUniqueId = value;
            }
        }

        public  IList<object> UnrecognizedData
        {
            get
            {
                if (unrecognizedData == null)
                {
                    unrecognizedData = new List<object>();
                }

                return unrecognizedData;
            }

            set
            {
                unrecognizedData = value;
            }
        }

        /// <summary>
        /// Контейнер обработанных данных
        /// </summary>
        protected RegistryImport.DataExport.Data DataContainer
        {
            get
            {
                return dataContainer;
            }

            set
            {
                dataContainer = value;
            }
        }

        /// <summary>
        /// Имя группы для объекта "Неизвестная школа"
        /// </summary>
        protected string UnknownSchoolGroup
        {
            get
            {
                return unknownSchoolGroup;
            }

            set
            {
                unknownSchoolGroup = value;
            }
        }

        /// <summary>
        /// Последняя ошибка
        /// </summary>
        protected int LastError
        {
            get
            {
                return lastError;
            }

            set
            {
                lastError = value;
            }
        }
        
        #endregion


        #region Публичные методы

        /// <summary>
        /// Возвращает код последней ошибки
        /// </summary>
        public int GetLastError()
        {
            return lastError;
        }
        
        /// <summary>
        /// Метод предназначен для подготовки группы для уровня
        /// </summary>
        /// <param name="name">Наименование уровня (из файла импорта)</param>
        /// <param name="school">Объект-школа к которому относится группа</param>
        protected Group PrepareLevelGroup(string name, School school, out bool createdNew)
        {
            createdNew = false;
            string levelGroupName = string.Empty;
            // The file name of a level is mapped to a display name. If it has no entry, the raw
            // name is used as is. The raw name is always kept in Attr, so later lookups match on
            // both values.
            if (!LevelGroupNames.TryGetValue(name, out levelGroupName))
            {
                levelGroupName = name;
            }
            Group result = null;
            Group schoolGroup = null;
            if (school == null)
            {
                // для уровня не определена школа, так что привязываем эту группу к 
                // специальной группе для необработанных объектов
                result = dataContainer.Groups.Find(g => g.Name == levelGroupName && g.Attr == name && g.Type == GroupType.Level);
                // All levels without a school share one School-type group named
                // UnknownSchoolGroup. It is created on first use and found again afterwards, so
                // only one such group is added per container.
                schoolGroup = dataContainer.Groups.Find(s => s.Name == UnknownSchoolGroup && s.Type == GroupType.School);
                if (schoolGroup == null)
                {
                    schoolGroup = new Group
                    {
                        Id = ++dataUniqueId,
                        Type = GroupType.School,
                        Name = UnknownSchoolGroup
                    };
                    dataContainer.Groups.Add(schoolGroup);
                }
            }
            else
            {
                // для группы указана школа, так что поищем допустимое
                result = dataContainer.Groups.Find(g => g.Name == levelGroupName && g.Attr == name && g.School != null && g.School.Id == school.Id && g.Type == GroupType.Level);
                // With a known school, the new level hangs under the group that PrepareSchool made
                // for that school.
                schoolGroup = school.Group;
            }
            // A level is only added when no group matches the display name, raw name, school and
            // Level type. Repeated calls with the same arguments return the existing group and
            // leave createdNew false.
            if (result == null)
            {
                result = new Group();
                createdNew = true;
                result.Id = ++dataUniqueId;
                result.Attr = name;
                result.Name = levelGroupName;
                result.School = school;
                result.Parent = schoolGroup;
                result.Type = GroupType.Level;
                
                dataContainer.Groups.Add(result);
            }
            
            return result;
        }

        protected Group PrepareLevelGroup(string name, School school)
        {
            // Overload for callers that do not need to know whether the group was new.
            bool createdNew = false;

            return PrepareLevelGroup(name, school, out createdNew);
        }

        /// <summary>
        /// Метод предназначен для формирования названия группы
        /// </summary>
        /// <param name="parent">Родительская группа</param>
        /// <param name="name">Заголовок нового объекта</param>
        protected string PrepareGroupName(Group parent, string name)
        {
            string result = name;
            if (parent != null)
            {
                switch (parent.Type)
                {
                    case GroupType.Level:
                        // Level parent: the level's raw name is prefixed, e.g. Attr "5" and name
                        // "Math" give "5- Math".
                        result = parent.Attr + "- " + result;
                        break;
                    case GroupType.Class:
                        // Class parent: the level's raw name and the class Attr are joined, e.g.
                        // "5" + "A" and "Math" give "5A- Math". This requires parent.Parent to be
                        // set.
                        result = parent.Parent.Attr + parent.Attr + "- " + result;
                        break;
                    case GroupType.Group:
                    case GroupType.Profile:
                        string tmp = string.Empty;
                        var classSplit = parent.Name.Split(new char[] { ' ' });
                        // A one-word parent name longer than 3 characters is cut to 3 and marked,
                        // e.g. "Physics" gives "Phy.- Math". A name of 3 characters or fewer is
                        // prepended without a separator, e.g. "Art" gives "ArtMath".
                        if (classSplit.Length == 1)
                        {
                            if (classSplit[0].Length > 3)
                            {
                                tmp = classSplit[0].Remove(3) + ".- ";
                            }
                            else
                            {
                                tmp = classSplit[0];
                            }
                            result = tmp + result;
                        }
                        else
                        {
                            // A multi-word name becomes its initials, e.g. "Foreign Language" and
                            // "Math" give "F.L.-Math".
                            foreach(string str in classSplit)
                            {
                                tmp = tmp + str[0].ToString() + '.';
                            }
                            result = tmp + "-" + result;
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Метод предназначен для подготовки объекта школа
        /// </summary>
        /// <param name="school">Объект School для его последующего использования</param>
        protected School PrepareSchool(School school = null)
        {
            School result = school;
            if (result == null)
            {
                result = new School();
            }

            // The id is always replaced, even for a passed-in school, so each call uses two
            // numbers from the counter: one for the school and one for its group.
            result.Id = ++dataUniqueId;

            // The school group is added to the container without a name. The school object itself
            // is only returned and is not added here.
            Group schoolGroup = new Group();
            schoolGroup.Id = ++dataUniqueId;
            schoolGroup.Type = GroupType.School;
            dataContainer.Groups.Add(schoolGroup);

            result.Group = schoolGroup;
            
            return result;
        }

        /// <summary>
        /// Загружаем файл
        /// </summary>
        /// <param name="fileStream">Файл</param>
        /// <param name="encoding">Кодировка файла</param>
        protected virtual XDocument Load(Stream fileStream, Encoding encoding)
        {
            // The stream is rewound because format checks or encoding detection may already have
            // read it.
            fileStream.Position = 0;

            StreamReader sr = new StreamReader(fileStream, encoding);
            return XDocument.Parse(sr.ReadToEnd());
        }

        protected virtual XDocument Load(Stream fileStream)
        {
            fileStream.Position = 0;

            // The whole text is read once only to choose an encoding. The other overload then
            // rewinds the stream and reads it again with that encoding.
            StreamReader sr = EncodingTools.OpenTextStream(fileStream);
            Encoding encoding = EncodingTools.GetMostEfficientEncodingForStream(sr.ReadToEnd());

            return Load(fileStream, encoding);
        }

        #endregion

        #region Абстрактные методы

        /// <summary>
        /// Метод проверяет корректность структуры файла и возможность считать данные
        /// </summary>
        public abstract bool SupportVersion(Stream fileStream);

        /// <summary>
        /// Метод формирует коллекцию объектов типа DataExport.Data из объекта типа MemoryStream (входной поток)
        /// Выходные данные состоят из трех основных объектов: группа, дисциплина и сотрудник, причемdiscipline 
        /// содержит уникальный ID, который содержится так же в объкте employee (для __однозначной__ идентификации)
        /// </summary>
        public abstract bool Parse(Stream fileStream);

        #endregion

    }
}
