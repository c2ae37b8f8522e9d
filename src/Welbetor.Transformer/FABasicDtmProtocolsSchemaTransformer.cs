using Fdt.Transformers;

namespace Welbetor.Transformer
{
    /// <summary>
    /// The frame's transformer of the basic DTM protocols schema.
    /// </summary>
    public class FABasicDtmProtocolsSchemaTransformer : BasicDtmProtocolsSchemaTransformer
    {
    }
}
