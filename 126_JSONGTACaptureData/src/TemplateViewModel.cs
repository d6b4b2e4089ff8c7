using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using JSON.GTA.Entity;

namespace JSON.GTA.CaptureData
{
    /// <summary>
    /// One detail template of Capture\CaptureXml\DetailMoudl.xml (&lt;Templates&gt;&lt;Template&gt; with Name, Guid,
    /// Header, Tail, Default), the file the platform parts' import windows list: adds, edits or deletes it.
    /// </summary>
    public class TemplateViewModel
    {
        private readonly bool _isAdd;
        private readonly List<DetailTemplateEntity> _existTemplates;

        public TemplateViewModel(bool isAdd, List<DetailTemplateEntity> existTemplates, DetailTemplateEntity template)
        {
            _isAdd = isAdd;
            _existTemplates = existTemplates ?? new List<DetailTemplateEntity>();
            Guid = isAdd || template == null ? System.Guid.NewGuid().ToString() : template.Guid;
            TemplateName = template?.TemplateName;
            var element = isAdd ? null : Find(Load(), Guid);
            if (element != null)
            {
                Header = Text(element, "Header");
                Tail = Text(element, "Tail");
                IsDefault = Text(element, "Default") == "true";
            }
        }

        public static string XmlFile
        {
            get { return Path.Combine(AppUtility.ExecPath ?? AppDomain.CurrentDomain.BaseDirectory, "Capture", "CaptureXml", "DetailMoudl.xml"); }
        }

        public string Guid { get; }

        public string TemplateName { get; set; }

        public string Header { get; set; }

        public string Tail { get; set; }

        public bool IsDefault { get; set; }

        /// <summary>
        /// Writes the template; a name that is empty or already taken by another template is refused.
        /// </summary>
        public bool Save()
        {
            if (string.IsNullOrWhiteSpace(TemplateName))
                throw new Exception("请输入模板名称");
            if (_existTemplates.Any(t => !t.IsEmpty && t.TemplateName == TemplateName && t.Guid != Guid))
                throw new Exception("模板名称已存在");
            var doc = Load();
            var root = doc.DocumentElement;
            if (IsDefault)
                foreach (XmlElement other in root.ChildNodes.OfType<XmlElement>())
                    SetText(other, "Default", "false");
            var element = Find(doc, Guid) ?? (XmlElement)root.AppendChild(doc.CreateElement("Template"));
            SetText(element, "Name", TemplateName);
            SetText(element, "Guid", Guid);
            SetText(element, "Header", Header ?? string.Empty);
            SetText(element, "Tail", Tail ?? string.Empty);
            SetText(element, "Default", IsDefault ? "true" : "false");
            Directory.CreateDirectory(Path.GetDirectoryName(XmlFile));
            doc.Save(XmlFile);
            return true;
        }

        public bool Delete()
        {
            var doc = Load();
            var element = Find(doc, Guid);
            if (element == null)
                return false;
            doc.DocumentElement.RemoveChild(element);
            doc.Save(XmlFile);
            return true;
        }

        private static XmlDocument Load()
        {
            var doc = new XmlDocument();
            if (File.Exists(XmlFile))
                doc.Load(XmlFile);
            else
                doc.AppendChild(doc.CreateElement("Templates"));
            return doc;
        }

        private static XmlElement Find(XmlDocument doc, string guid)
        {
            return doc.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => Text(e, "Guid") == guid);
        }

        private static string Text(XmlElement element, string name)
        {
            return element.GetElementsByTagName(name).Cast<XmlNode>().FirstOrDefault()?.InnerText;
        }

        private static void SetText(XmlElement element, string name, string value)
        {
            var child = element.GetElementsByTagName(name).Cast<XmlNode>().FirstOrDefault() ?? element.AppendChild(element.OwnerDocument.CreateElement(name));
            child.InnerText = value;
        }
    }
}
