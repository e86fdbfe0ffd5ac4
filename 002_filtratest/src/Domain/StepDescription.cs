/*
 * Describes a test step by its type and an optional index, and supplies translated texts for it. A
 * static table maps each step type to two translation keys, one for a long description and one for
 * a short sign. When an index is present, the zero-based index is passed to the translation as a
 * one-based number, so index 0 is shown as 1. Pause is the only non-recording type; IsRecording
 * decides whether readings are stored and where the tare is taken.
 */
using filtratest.Utils;
using Optional;
using System;
using System.Collections.Generic;

namespace filtratest.Domain
{
    public class StepDescription
    {
        public static TranslationKey STEP_DESCRIPTION_CAKE_FORMATION = new TranslationKey("STEP_DESCRIPTION_CAKE_FORMATION");
        public static TranslationKey STEP_SHORT_CAKE_FORMATION = new TranslationKey("STEP_SHORT_CAKE_FORMATION");
        public static TranslationKey STEP_DESCRIPTION_INTERIM_DEMOISTURIZING = new TranslationKey("STEP_DESCRIPTION_INTERIM_DEMOISTURIZING");
        public static TranslationKey STEP_SHORT_INTERIM_DEMOISTURIZING = new TranslationKey("STEP_SHORT_INTERIM_DEMOISTURIZING");
        public static TranslationKey STEP_DESCRIPTION_PAUSE = new TranslationKey("STEP_DESCRIPTION_PAUSE");
        public static TranslationKey STEP_SHORT_PAUSE = new TranslationKey("STEP_SHORT_PAUSE");
        public static TranslationKey STEP_DESCRIPTION_WASHING = new TranslationKey("STEP_DESCRIPTION_WASHING");
        public static TranslationKey STEP_SHORT_WASHING = new TranslationKey("STEP_SHORT_WASHING");
        public static TranslationKey STEP_DESCRIPTION_VAPORIZATION = new TranslationKey("STEP_DESCRIPTION_VAPORIZATION");
        public static TranslationKey STEP_SHORT_VAPORIZATION = new TranslationKey("STEP_SHORT_VAPORIZATION");
        public static TranslationKey STEP_DESCRIPTION_PRESSING = new TranslationKey("STEP_DESCRIPTION_PRESSING");
        public static TranslationKey STEP_SHORT_PRESSING = new TranslationKey("STEP_SHORT_PRESSING");
        public static TranslationKey STEP_DESCRIPTION_DEMOISTURIZING = new TranslationKey("STEP_DESCRIPTION_DEMOISTURIZING");
        public static TranslationKey STEP_SHORT_DEMOISTURIZING = new TranslationKey("STEP_SHORT_DEMOISTURIZING");
        public static TranslationKey STEP_DESCRIPTION_GAS_BREAKTHROUGH = new TranslationKey("STEP_DESCRIPTION_GAS_BREAKTHROUGH");
        public static TranslationKey STEP_SHORT_GAS_BREAKTHROUGH = new TranslationKey("STEP_SHORT_GAS_BREAKTHROUGH");

        /// <summary>
        /// Key for the long text returned by Denomination.
        /// </summary>
        private readonly TranslationKey title;
        /// <summary>
        /// Key for the short text returned by Sign.
        /// </summary>
        private readonly TranslationKey sign;
        /// <summary>
        /// None when the step was built without an index; its texts are then translated without a
        /// number.
        /// </summary>
        private readonly Option<int> index;

        /// <summary>
        /// A step type needs an entry here. The constructor reads this table through the indexer,
        /// which throws KeyNotFoundException for a type that has none.
        /// </summary>
        private static readonly Dictionary<StepType, Tuple<TranslationKey, TranslationKey>> DescriptionsFor =
            new Dictionary<StepType, Tuple<TranslationKey, TranslationKey>>
            {
                {
                    StepType.CakeFormation,
                    Tuple.Create(
                        STEP_DESCRIPTION_CAKE_FORMATION,
                        STEP_SHORT_CAKE_FORMATION)
                },
                {
                    StepType.IntermediateDemoisturizing,
                    Tuple.Create(
                        STEP_DESCRIPTION_INTERIM_DEMOISTURIZING,
                        STEP_SHORT_INTERIM_DEMOISTURIZING)
                },
                {
                    StepType.Pause,
                    Tuple.Create(
                        STEP_DESCRIPTION_PAUSE,
                        STEP_SHORT_PAUSE)
                },
                {
                    StepType.Washing,
                    Tuple.Create(
                        STEP_DESCRIPTION_WASHING,
                        STEP_SHORT_WASHING)
                },
                {
                    StepType.Vaporization,
                    Tuple.Create(
                        STEP_DESCRIPTION_VAPORIZATION,
                        STEP_SHORT_VAPORIZATION)
                },
                {
                    StepType.Pressing,
                    Tuple.Create(
                        STEP_DESCRIPTION_PRESSING,
                        STEP_SHORT_PRESSING)
                },
                {
                    StepType.Demoisturizing,
                    Tuple.Create(
                        STEP_DESCRIPTION_DEMOISTURIZING,
                        STEP_SHORT_DEMOISTURIZING)
                },
                {
                    StepType.GasBreakthrough,
                    Tuple.Create(
                        STEP_DESCRIPTION_GAS_BREAKTHROUGH,
                        STEP_SHORT_GAS_BREAKTHROUGH)
                }
            };

        /// <summary>
        /// Both public constructors end up here, so the table lookup happens once, at construction.
        /// </summary>
        private StepDescription(StepType type, Option<int> index)
        {
            Type = type;
            title = DescriptionsFor[type].Item1;
            sign = DescriptionsFor[type].Item2;
            this.index = index;
        }

        public StepDescription(StepType type, int index) :
            this(type, Optional.Option.Some(index)) { }

        public StepDescription(StepType type) :
            this(type, Optional.Option.None<int>()) { }

        private string WithIndex(TranslationKey key)
        {
            if (index.HasValue)
            {
                // The fallback of ValueOr(0) is never used, because HasValue was checked just
                // before. Index 2 is passed to the key as 3.
                return Translated.FromKey(key, index.ValueOr(0) + 1);
            } else
            {
                return Translated.FromKey(key);
            }
        }

        /// <summary>
        /// Pause is the only type that does not record; every other type records values.
        /// </summary>
        public bool IsRecording => !(Type == StepType.Pause);
        /// <summary>
        /// Worked out again on every access rather than stored.
        /// </summary>
        public string Denomination => WithIndex(title);
        public string Sign => WithIndex(sign);
        public StepType Type { get; }
    }
}
