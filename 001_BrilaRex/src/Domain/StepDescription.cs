/*
 * Pairs a step type with an optional position and turns them into translated display texts. Both
 * public constructors go through the private one, which takes the long and short translation keys
 * for the type from a static table. Denomination and Sign translate those keys on every read,
 * passing the position plus one when there is a position, so repeated steps are numbered from 1.
 * IsRecording and IsIntegrating sort the type into groups for the measurement logic.
 */
using System;
using System.Collections.Generic;
using BrilaRex.Utils;
using Optional;

namespace BrilaRex.Domain {

    /// <summary>
    /// Unique description for one step with display name, description and sign.
    /// </summary>
    public class StepDescription {

        public StepDescription(StepType type, int index) :
            this(type, Option.Some<int>(index)) {}

        public StepDescription(StepType type) :
            this(type, Option.None<int>()){}

        /// <summary>
        /// A type with no entry in DescriptionsFor makes the dictionary lookup throw
        /// KeyNotFoundException, so such a step cannot be constructed.
        /// </summary>
        private StepDescription(StepType type, Option<int> index) {
            Type = type;
            title = DescriptionsFor[type].Item1;
            sign = DescriptionsFor[type].Item2;
            this.index = index;
        }

        private readonly TranslationKey title;
        private readonly TranslationKey sign;
        private readonly Option<int> index;

        /// <summary>
        /// Return translated display-name for this step.
        /// </summary>
        private string WithIndex(TranslationKey key) {
            // ValueOr(0) runs only when a value is present, so its fallback is never used.
            // Example: index 2 is passed to the translation as 3.
            if (index.HasValue) {
                return Translated.FromKey(key, index.ValueOr(0) + 1);
            } else {
                return Translated.FromKey(key);
            }
        }

        /// <summary>
        /// Only Pause is non-recording; MeasurementProtocol takes no tare and appends no entry for
        /// samples in such a step.
        /// </summary>
        public bool IsRecording => Type != StepType.Pause;

        /// <summary>
        /// True if this step starts a new integration phase instead of having new values appended.
        /// </summary>
        public bool IsIntegrating => Type == StepType.Extra || Type == StepType.GasBreakthrough || Type == StepType.Demoisturizing;

        /// <summary>
        /// Computed on every read rather than stored.
        /// </summary>
        public string Denomination => WithIndex(title);

        public string Sign => WithIndex(sign);

        /// <summary>
        /// Each key string is its own field name via nameof, so renaming a field changes the key
        /// looked up for translation.
        /// </summary>
        public static TranslationKey STEP_DESCRIPTION_CAKE_FORMATION = new TranslationKey(nameof(STEP_DESCRIPTION_CAKE_FORMATION));
        public static TranslationKey STEP_SHORT_CAKE_FORMATION = new TranslationKey(nameof(STEP_SHORT_CAKE_FORMATION));
        public static TranslationKey STEP_DESCRIPTION_INTERIM_DEMOISTURIZING = new TranslationKey(nameof(STEP_DESCRIPTION_INTERIM_DEMOISTURIZING));
        public static TranslationKey STEP_SHORT_INTERIM_DEMOISTURIZING = new TranslationKey(nameof(STEP_SHORT_INTERIM_DEMOISTURIZING));
        public static TranslationKey STEP_DESCRIPTION_PAUSE = new TranslationKey(nameof(STEP_DESCRIPTION_PAUSE));
        public static TranslationKey STEP_SHORT_PAUSE = new TranslationKey(nameof(STEP_SHORT_PAUSE));
        public static TranslationKey STEP_DESCRIPTION_WASHING = new TranslationKey(nameof(STEP_DESCRIPTION_WASHING));
        public static TranslationKey STEP_SHORT_WASHING = new TranslationKey(nameof(STEP_SHORT_WASHING));
        public static TranslationKey STEP_DESCRIPTION_EXTRA = new TranslationKey(nameof(STEP_DESCRIPTION_EXTRA));
        public static TranslationKey STEP_SHORT_EXTRA = new TranslationKey(nameof(STEP_SHORT_EXTRA));
        public static TranslationKey STEP_DESCRIPTION_PRESSING = new TranslationKey(nameof(STEP_DESCRIPTION_PRESSING));
        public static TranslationKey STEP_SHORT_PRESSING = new TranslationKey(nameof(STEP_SHORT_PRESSING));
        public static TranslationKey STEP_DESCRIPTION_DEMOISTURIZING = new TranslationKey(nameof(STEP_DESCRIPTION_DEMOISTURIZING));
        public static TranslationKey STEP_SHORT_DEMOISTURIZING = new TranslationKey(nameof(STEP_SHORT_DEMOISTURIZING));
        public static TranslationKey STEP_DESCRIPTION_GAS_BREAKTHROUGH = new TranslationKey(nameof(STEP_DESCRIPTION_GAS_BREAKTHROUGH));
        public static TranslationKey STEP_SHORT_GAS_BREAKTHROUGH = new TranslationKey(nameof(STEP_SHORT_GAS_BREAKTHROUGH));

        /// <summary>
        /// Item1 feeds Denomination and Item2 feeds Sign. Static field initializers run in textual
        /// order, so the keys above are already set when this table is built.
        /// </summary>
        private static readonly Dictionary<StepType, Tuple<TranslationKey, TranslationKey>> DescriptionsFor = new Dictionary<StepType, Tuple<TranslationKey, TranslationKey>> {
            [StepType.CakeFormation] = Tuple.Create(STEP_DESCRIPTION_CAKE_FORMATION, STEP_SHORT_CAKE_FORMATION),
            [StepType.IntermediateDemoisturizing] = Tuple.Create(STEP_DESCRIPTION_INTERIM_DEMOISTURIZING, STEP_SHORT_INTERIM_DEMOISTURIZING),
            [StepType.Pause] = Tuple.Create(STEP_DESCRIPTION_PAUSE, STEP_SHORT_PAUSE),
            [StepType.Washing] = Tuple.Create(STEP_DESCRIPTION_WASHING, STEP_SHORT_WASHING),
            [StepType.Extra] = Tuple.Create(STEP_DESCRIPTION_EXTRA, STEP_SHORT_EXTRA),
            [StepType.Pressing] = Tuple.Create(STEP_DESCRIPTION_PRESSING, STEP_SHORT_PRESSING),
            [StepType.Demoisturizing] = Tuple.Create(STEP_DESCRIPTION_DEMOISTURIZING, STEP_SHORT_DEMOISTURIZING),
            [StepType.GasBreakthrough] = Tuple.Create(STEP_DESCRIPTION_GAS_BREAKTHROUGH, STEP_SHORT_GAS_BREAKTHROUGH),
        };

        public StepType Type { get; }
    }
}
