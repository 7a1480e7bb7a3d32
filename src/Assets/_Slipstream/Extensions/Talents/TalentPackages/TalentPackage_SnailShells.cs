/*
 * Talent package with two rare talents, one epic talent and one ability; the class is indented but
 * sits in no namespace, so ID is just 'SnailShellPackage' and localisation keys use 'SnailShell'.
 */
using System;

    public class SnailShellPackage : TalentPackage
    {
        public override string ReferenceName => "Praise Helix";

        public override System.Collections.Generic.List<Type> RareTalentTypes
        {
            get
            {
                var list = new System.Collections.Generic.List<Type> {
                    typeof(PotionShellsTalent),
                    typeof(ViciousSacrificeTalent)
                };
                return list;
            }
        }

        public override System.Collections.Generic.List<Type> EpicTalentTypes
        {
            get
            {
                var list = new System.Collections.Generic.List<Type> {
                    typeof(SpikeShellsTalent)
                };
                return list;
            }
        }

        /// <summary>
        /// Each read returns a new list holding the one ability type.
        /// </summary>
        public override System.Collections.Generic.List<Type> AbilityTypes
        {
            get
            {
                var list = new System.Collections.Generic.List<Type>() {
                    typeof(SnailOfArrowsAbility)
                };
                return list;
            }
        }

        public override Type ShowcaseTalentAType => typeof(PotionShellsTalent);
        /// <summary>
        /// Both showcases are talents, looked up as 'PotionShells' and 'SpikeShells', so
        /// SnailOfArrowsAbility gets no showcase icon.
        /// </summary>
        public override Type ShowcaseTalentBType => typeof(SpikeShellsTalent);
    }
