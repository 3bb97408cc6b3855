/*
 * Records how long one display slot, given by adIndex, showed one campaign's texture. Two
 * viewerships count as the same when both adIndex and campaignID match. The default texture uses
 * the reserved name DEFAULT_NAME, which IsDefault checks. Durations only grow through
 * IncrementDuration, and Add merges two matching viewerships into a new one.
 */
using UnityEngine;

namespace Torlara.Runtime.Display.Data
{
    internal class DisplayViewership
    {

        static string DEFAULT_NAME = "devAssignedTexture";

        private int adIndex;
        private string campaignID;
        private float duration;
        private Texture2D texture;

        internal DisplayViewership(int index, Texture2D texture) : this (index, DEFAULT_NAME, texture) {}

        internal DisplayViewership(int adIndex, string campaignID, Texture2D texture)
        {
            this.adIndex = adIndex;
            this.campaignID = campaignID;
            this.texture = texture;
            this.duration = 0;
        }

        internal DisplayViewership Add(DisplayViewership other)
        {
            if (IsSimilar(other))
            {
                // Builds a new object so neither input changes; for example, 2.5 s and 1.5 s give
                // a new entry of 4 s.
                DisplayViewership viewership = new DisplayViewership(this.adIndex, this.campaignID, this.texture);
                viewership.IncrementDuration(this.Duration);
                viewership.IncrementDuration(other.Duration);

                return viewership;
            }

            // Null when the slot or campaign differs, so callers must check the result.
            return null;
        }

        internal bool IsSimilar(DisplayViewership other)
        {
            return other.adIndex == this.adIndex && other.campaignID == this.campaignID;
        }

        internal bool Equals(DisplayViewership other)
        {
            // Compares the float durations exactly.
            return IsSimilar(other) && other.Duration == this.duration;
        }

        internal string ToString ()
        {
            return adIndex + " " + campaignID + " " + duration;
        }

        internal void IncrementDuration(float deltaDuration)
        {
            this.duration += deltaDuration;
        }

        internal bool IsDefault { get { return campaignID == DEFAULT_NAME; } }
        internal int AdIndex { get { return adIndex; } }
        internal string Name { get {return campaignID; } }
        internal float Duration { get { return duration; } }
        internal Texture2D Texture {get {return texture; } }
    }
}
