namespace Welbetor.Fa.Config.Utility
{
    /// <summary>
    /// Entry point to the frame's configuration files.
    /// </summary>
    public class ConfigUtility
    {
        private static readonly ConfigUtility mInstance = new ConfigUtility();

        private readonly TransformerConfigUtility mTransformerConfigUtility;

        private ConfigUtility()
        {
            this.mTransformerConfigUtility = new TransformerConfigUtility();
        }

        /// <summary>
        /// The one shared instance.
        /// </summary>
        public static ConfigUtility GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// Where each protocol's transformers are found.
        /// </summary>
        public TransformerConfigUtility TransformerConfigUtility
        {
            get
            {
                return this.mTransformerConfigUtility;
            }
        }
    }
}
