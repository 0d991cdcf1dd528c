/*
 * Builds the main menu background as a BackgroundControl child whose first child is a 14-unit
 * vertical spacer, and returns it for the base panel to fill.
 */
using System;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Veltelix
{
    public class MainMenuPanel : global::MainMenuPanel
    {
        public MainMenuPanel() : base()
        {
        }

        protected override DynamicControl CreateBackground()
        {
            var background = AddChild<BackgroundControl>(new BackgroundControl());
            background.AddChild<SpacingControl>(new SpacingControl(0, 14));

            return background;
        }
    }
}
