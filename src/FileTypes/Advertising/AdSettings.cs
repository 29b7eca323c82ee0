/*
 * Defines the XML-serialised ad configuration. An AdSettings root holds per-culture descriptors.
 * Each descriptor has a CultureName attribute and two lists of probability and ad-type pairs.
 */
using System.Xml.Serialization;

namespace ALDARO.FileTypes.Advertising
{
    [XmlRoot("AdSettings")]
    public class AdSettings
    {
        public const string DEFAULT_CULTURE = "default";
        /// <summary>
        /// With no attribute, XmlSerializer writes this array inside a "CultureDescriptors" wrapper
        /// element.
        /// </summary>
        public AdCultureDescriptor[] CultureDescriptors;

        public class AdCultureDescriptor
        {
            [XmlAttribute("CultureName")]
            public string CultureName;
            /// <summary>
            /// XmlElement on an array means the items appear as repeated "Probabilities" or
            /// "IProbabilities" elements, with no wrapper element.
            /// </summary>
            [XmlElement(ElementName = "Probabilities")]
            public Probabilities[] AdProbabilities;
            [XmlElement(ElementName = "IProbabilities")]
            public Probabilities[] InterstitialProbabilities;
            
            public class Probabilities
            {
                [XmlAttribute("Probability")]
                public double ProbabilityValue;
                [XmlAttribute("AdType")]
                public string AdType;
            }
        }
    }
}
