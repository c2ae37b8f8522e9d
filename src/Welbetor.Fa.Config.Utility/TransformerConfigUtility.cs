/*
 * Looks up the transformer assembly path and class name for a protocol id and a kind of schema,
 * from an XML file next to this assembly. The file is loaded once, in the constructor, so later
 * edits to it are not seen by an existing instance. Each public method only fixes the Kind string
 * and defers to GetTransformerInfo. That method fills the two ref arguments only when a matching
 * Transformer element exists; otherwise the caller's values stay as they were.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Welbetor.Fa.Config.Utility
{
    /// <summary>
    /// Reads TransformerConfig.xml, beside this assembly: for each protocol id, the assembly path
    /// and class name of each kind of transformer. An unknown protocol or kind leaves the path and
    /// class name as they were.
    /// </summary>
    public class TransformerConfigUtility
    {
        private const string CONFIG_FILE_NAME = "TransformerConfig.xml";

        /// <summary>
        /// The whole configuration document, parsed once per instance and only read afterwards.
        /// </summary>
        private readonly XDocument mConfig;

        public TransformerConfigUtility()
        {
            string directory = Path.GetDirectoryName(typeof(TransformerConfigUtility).Assembly.Location);
            // XDocument.Load throws if the file is missing or is not well-formed XML, so
            // constructing this class fails in that case.
            this.mConfig = XDocument.Load(Path.Combine(directory, CONFIG_FILE_NAME));
        }

        public void GetCommunicationSchemaTransformerInfo(Guid protocolId, ref string path, ref string className)
        {
            this.GetTransformerInfo(protocolId, "CommunicationSchema", ref path, ref className);
        }

        public void GetDtmParameterSchemaTransformerInfo(Guid protocolId, ref string path, ref string className)
        {
            this.GetTransformerInfo(protocolId, "DtmParameterSchema", ref path, ref className);
        }

        public void GetScanSchemaTransformerInfo(Guid protocolId, ref string path, ref string className)
        {
            this.GetTransformerInfo(protocolId, "ScanSchema", ref path, ref className);
        }

        public void GetBasinDtmProtocolSchemaTransformerInfo(Guid protocolId, ref string path, ref string className)
        {
            this.GetTransformerInfo(protocolId, "BasicDtmProtocolSchema", ref path, ref className);
        }

        public void GetChannelParameterSchemaTransformerInfo(Guid protocolId, ref string path, ref string className)
        {
            this.GetTransformerInfo(protocolId, "ChannelParameterSchema", ref path, ref className);
        }

        public void GetDtmTypeSchemaTransformerInfo(Guid protocolId, ref string path, ref string className)
        {
            this.GetTransformerInfo(protocolId, "DtmTypeSchema", ref path, ref className);
        }

        private void GetTransformerInfo(Guid protocolId, string kind, ref string path, ref string className)
        {
            // Only Protocol elements directly under the root count. The XAttribute to Guid cast
            // throws if a Protocol lacks an Id or holds a value that is not a Guid. Element names
            // carry no namespace, so a default xmlns in the file would match nothing. When several
            // Protocol elements share the id, their Transformer children are searched in document
            // order and the first one whose Kind matches exactly, case included, wins.
            XElement transformer = this.mConfig.Root.Elements("Protocol")
                .Where(p => (Guid)p.Attribute("Id") == protocolId)
                .Elements("Transformer")
                .FirstOrDefault(t => (string)t.Attribute("Kind") == kind);

            if (transformer != null)
            {
                // The string casts give null for a missing attribute. A matching Transformer
                // without Path or ClassName therefore overwrites the caller's value with null
                // instead of leaving it.
                path = (string)transformer.Attribute("Path");
                className = (string)transformer.Attribute("ClassName");
            }
        }
    }
}
