/*
 * Holds one serialized Settings value for a chromatic aberration post-processing model and offers
 * many interchangeable ways to read, replace or reset it. Every getter returns the same m_Settings
 * field. Every setter and the settings property overwrite it whole, and each Apply method or Reset
 * swaps in a value built by a static factory on the nested Settings struct. Because Settings is a
 * struct, reads hand out copies, so a changed value must be written back through a setter or the
 * property before the model sees it. No call order is required, and the last write wins.
 */
using System;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Serializable lets Unity store this model, including its private settings field, inside
    /// whatever asset or component holds it.
    /// </summary>
    [Serializable]
    public class ChromaticAberrationModel : PostProcessingModel
    {
        /// <summary>
        /// SerializeField makes Unity persist this private field. When a saved asset is loaded, the
        /// stored data replaces the initializer's value, so the initializer only shapes freshly
        /// created instances.
        /// </summary>
        [SerializeField]
        private Settings m_Settings = Settings.defaultSettings;
        /// <summary>
        /// Returns a copy of the current struct. For example, setting intensity to 0.5 on the
        /// result leaves m_Settings unchanged until that copy is passed back to a setter or the
        /// property.
        /// </summary>
        public Settings GetSettings1()
        {
            return m_Settings;
        }
        /// <summary>
        /// Same result as GetSettings1 and the settings getter, because each GetSettings method
        /// reads the one field with no transformation.
        /// </summary>
        public Settings GetSettings2()
        {
            return m_Settings;
        }

        /// <summary>
        /// Replaces both fields at once. There is no per-field update, so to change only intensity,
        /// read the current value, edit the copy and pass the whole copy here.
        /// </summary>
        public void SetSettings1(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        /// <summary>
        /// Reads the field directly, so the result reflects whichever setter, preset or Reset ran
        /// last.
        /// </summary>
        public Settings GetSettings3()
        {
            return m_Settings;
        }

        /// <summary>
        /// Same effect as SetSettings1 and the property setter. No validation or clamping happens
        /// here, so the struct is stored exactly as given.
        /// </summary>
        public void SetSettings2(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        /// <summary>
        /// Virtual, so a subclass can substitute its own preset. The base version stores
        /// Settings.Preset1355, which sets intensity to 1355 and spectralTexture to null,
        /// discarding any texture assigned earlier.
        /// </summary>
        public virtual void ApplyPreset1355()
        {
            m_Settings = Settings.Preset1355();
        }

        public Settings GetSettings4()
        {
            return m_Settings;
        }

        /// <summary>
        /// Whole-struct overwrite like the other setters, so any texture reference in the old value
        /// is dropped unless the new value carries it.
        /// </summary>
        public void SetSettings3(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        public Settings GetSettings5()
        {
            return m_Settings;
        }

        /// <summary>
        /// After this call, any getter returns intensity 85 with a null spectralTexture, whatever
        /// the field held before.
        /// </summary>
        public virtual void ApplyPreset85()
        {
            m_Settings = Settings.Preset85();
        }

        public Settings GetSettings6()
        {
            return m_Settings;
        }

        public Settings GetSettings7()
        {
            return m_Settings;
        }

        /// <summary>
        /// Stores Preset1810's value, intensity 1810 with no texture. Calling Reset afterwards
        /// brings intensity back to 0.1.
        /// </summary>
        public virtual void ApplyPreset1810()
        {
            m_Settings = Settings.Preset1810();
        }

        public void SetSettings4(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        public Settings GetSettings8()
        {
            return m_Settings;
        }

        /// <summary>
        /// Overrides the base model's Reset to restore the same value the field initializer uses: a
        /// null texture and intensity 0.1. Because defaultSettings builds a new struct on every
        /// access, no earlier edit can change what Reset restores.
        /// </summary>
        public override void Reset()
        {
            m_Settings = Settings.defaultSettings;
        }
        
        public void SetSettings5(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        public void SetSettings6(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        /// <summary>
        /// Uses the factory with the matching number, as each of the five Apply methods here does.
        /// Factories without an Apply method can be applied by passing their result to a setter or
        /// the property.
        /// </summary>
        public virtual void ApplyPreset1481()
        {
            m_Settings = Settings.Preset1481();
        }

        /// <summary>
        /// Wraps the same field as the methods above. Because the getter returns a struct copy, a
        /// statement like model.settings.intensity = 0.5f does not compile, so assign a whole
        /// Settings instead.
        /// </summary>
        public Settings settings { get { return m_Settings; } set { m_Settings = value; } }

        /// <summary>
        /// Sets intensity to 52 through Settings.Preset52 and clears the texture reference.
        /// </summary>
        public virtual void ApplyPreset52()
        {
            m_Settings = Settings.Preset52();
        }

        /// <summary>
        /// Returns a copy of the same field as the other eight GetSettings methods.
        /// </summary>
        public Settings GetSettings9()
        {
            return m_Settings;
        }

        /// <summary>
        /// Overwrites the field with the given struct, with the same effect as the property setter.
        /// </summary>
        public void SetSettings7(Settings newSettings)
        {
            m_Settings = newSettings;
        }
        
        public void SetSettings8(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        public void SetSettings9(Settings newSettings)
        {
            m_Settings = newSettings;
        }

        /// <summary>
        /// Value-type bundle of the effect's parameters, which Unity can serialize as part of the
        /// model. Assigning it copies both fields, so two models never share one Settings value,
        /// though both may point at the same Texture2D asset because that field is a reference.
        /// </summary>
        [Serializable]
        public struct Settings
        {
            /// <summary>
            /// Holds a reference to a Texture2D asset. The default and every factory in this struct
            /// leave it null, so any texture has to be supplied by the caller through a setter or
            /// the property.
            /// </summary>
            [Tooltip("Shift the hue of chromatic aberrations.")]
            public Texture2D spectralTexture;

            /// <summary>
            /// Range(0, 1) gives this field a 0 to 1 slider in the inspector. The attribute does
            /// not clamp values assigned from code, including the factory values below.
            /// </summary>
            [Tooltip("Amount of tangential distortion.")]
            [Range(0f, 1f)]
            public float intensity;

            /// <summary>
            /// A getter with no backing field, so each read returns a fresh struct that callers can
            /// modify without affecting anyone else.
            /// </summary>
            public static Settings defaultSettings
            {
                get
                {
                    // This is the value Reset and the field initializer rely on.
                    return new Settings
                    {
                        spectralTexture = null,
                        intensity = 0.1f
                    };
                }
            }

            /// <summary>
            /// Each PresetN factory builds a new struct with a null spectralTexture and intensity
            /// set to N as a float, so Preset939 gives 939f. The factories share no state and can
            /// be called in any order.
            /// </summary>
            public static Settings Preset939()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 939f,
                };
            }

            public static Settings Preset427()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 427f,
                };
            }

            public static Settings Preset1528()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1528f,
                };
            }

            public static Settings Preset468()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 468f,
                };
            }

            public static Settings Preset1451()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1451f,
                };
            }

            public static Settings Preset1529()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1529f,
                };
            }

            public static Settings Preset1977()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1977f,
                };
            }

            public static Settings Preset1154()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1154f,
                };
            }

            public static Settings Preset1609()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1609f,
                };
            }

            public static Settings Preset577()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 577f,
                };
            }

            public static Settings Preset755()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 755f,
                };
            }

            public static Settings Preset1806()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1806f,
                };
            }

            public static Settings Preset808()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 808f,
                };
            }

            /// <summary>
            /// Gives intensity 70. There is no Apply method for it, so pass the result to a setter.
            /// </summary>
            public static Settings Preset70()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 70f,
                };
            }

            public static Settings Preset904()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 904f,
                };
            }

            public static Settings Preset96()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 96f,
                };
            }

            public static Settings Preset1630()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1630f,
                };
            }

            public static Settings Preset154()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 154f,
                };
            }

            public static Settings Preset1318()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1318f,
                };
            }

            public static Settings Preset1156()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1156f,
                };
            }

            public static Settings Preset1035()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1035f,
                };
            }

            /// <summary>
            /// Source of ApplyPreset1481. A change here alters what that method stores.
            /// </summary>
            public static Settings Preset1481()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1481f,
                };
            }

            public static Settings Preset1804()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1804f,
                };
            }

            public static Settings Preset505()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 505f,
                };
            }

            public static Settings Preset983()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 983f,
                };
            }

            /// <summary>
            /// Intensity 8 is the smallest value among these factories.
            /// </summary>
            public static Settings Preset8()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 8f,
                };
            }

            public static Settings Preset298()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 298f,
                };
            }

            public static Settings Preset1188()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1188f,
                };
            }

            public static Settings Preset1113()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1113f,
                };
            }

            /// <summary>
            /// ApplyPreset52 stores exactly this value, so edits here change that method's result.
            /// </summary>
            public static Settings Preset52()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 52f,
                };
            }

            public static Settings Preset1836()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1836f,
                };
            }

            public static Settings Preset1621()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1621f,
                };
            }

            public static Settings Preset873()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 873f,
                };
            }

            public static Settings Preset1326()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1326f,
                };
            }

            public static Settings Preset1273()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1273f,
                };
            }

            public static Settings Preset1670()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1670f,
                };
            }

            public static Settings Preset464()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 464f,
                };
            }

            public static Settings Preset1598()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1598f,
                };
            }

            public static Settings Preset782()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 782f,
                };
            }

            public static Settings Preset1126()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1126f,
                };
            }

            public static Settings Preset1456()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1456f,
                };
            }

            public static Settings Preset1694()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1694f,
                };
            }

            /// <summary>
            /// Backs ApplyPreset1355 and yields intensity 1355 with no texture.
            /// </summary>
            public static Settings Preset1355()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1355f,
                };
            }

            public static Settings Preset1100()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1100f,
                };
            }

            public static Settings Preset1081()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1081f,
                };
            }

            /// <summary>
            /// Used by ApplyPreset85. After that call the model holds intensity 85.
            /// </summary>
            public static Settings Preset85()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 85f,
                };
            }

            public static Settings Preset1658()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1658f,
                };
            }

            public static Settings Preset998()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 998f,
                };
            }

            public static Settings Preset273()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 273f,
                };
            }

            /// <summary>
            /// Backs ApplyPreset1810. Calling the factory alone only returns a struct and leaves
            /// every model unchanged.
            /// </summary>
            public static Settings Preset1810()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1810f,
                };
            }

            /// <summary>
            /// Returns intensity 1378 with a null texture. Like most factories here, it takes
            /// effect only once its result is handed to a setter or the settings property.
            /// </summary>
            public static Settings Preset1378()
            {
                return new Settings
                {
                    spectralTexture = null,
                    intensity = 1378f,
                };
            }
        }
    }
}
