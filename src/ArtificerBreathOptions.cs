/*
 * Defines the Remix options page with one checkbox, stored in config, that the IL patch reads to
 * decide whether the bubble grass branch keeps its original condition.
 */
using UnityEngine;
using Menu.Remix.MixedUI;
using BepInEx;
using BepInEx.Logging;

namespace ArtificerBreath
{
    public class ArtificerBreathOptions : OptionInterface
    {
        public Configurable<bool> bubbleGrassBurn;

        public ArtificerBreathOptions(ArtificerBreathMain mod, ManualLogSource logSource)
        {
            // Bound under the key "bubbleGrassBurn" with a default of false.
            bubbleGrassBurn = config.Bind("bubbleGrassBurn", false);
        }

        public override void Initialize()
        {
            OpTab tab = new(this, "Options");

            Tabs = new OpTab[]
            {
                tab
            };

            // The checkbox is placed just left of its label, a little below the label's height.
            tab.AddItems(
            new OpLabel(new Vector2(150f, 530f), new Vector2(300f, 30f), "Artificer Breath Options", bigText: true),
            new OpLabel(70f, 402f, "Bubble Grass burns", false),
            new OpCheckBox(bubbleGrassBurn, 40f, 400f)
            );
        }
    }
}
