/*
 * Process-wide static settings: enabled input modes, display, memory and developer switches,
 * feature flags, a list of web endpoints with a current index, and visual toggles. reset,
 * binary_write and binary_read, Load and Save are the entry points for that state. The nested
 * Network class exposes the content download address.
 */
using System;
using Microsoft.Xna.Framework;
using System.IO;

namespace RPG
{
    public static class Constants
    {
        public static InputMode EnabledInputs;
        public static bool respect_tilesafe;
        public static bool disable_advertising_banners;
        public static bool DeviceHasHWScaling;
        public static bool PreferMemoryOverPerformance;
        public static bool developer_mode_enabled;
        public static int beta_content;
        static Features EnabledFeatures;

        #region Optional Low Memory Changes

        public static bool _lowMemory;
        static public bool IsLowMemory { set { } }

        #endregion

        public static int current_endpoint_index;

        public static string[] web_endpoints;

        static string default_web_endpoint;

        static bool saving;
        public static void reset()
        {
        }

        public static void binary_write(BinaryWriter writer)
        {
        }

        public static void binary_read(BinaryReader reader)
        {
        }

        public static string current_endpoint { get; }
        public static void ToggleFeature( Features feature , bool enabled )
        {
        }

        public static void Load()
        {

        }

        static void update_constants()
        {

        }

        public static void Save()
        {

        }


        #region Safety Features
        public static bool FrameBufferScaling;
        #endregion

        #region UI
        public static bool MenuBack;
        #endregion

        #region Visuals
        public static bool Lighting;
        public static bool MaxiTiles;
        public static bool FullScaleAnimations;
        #endregion

        /// <summary>
        /// Addresses of the online services, read from the settings.
        /// </summary>
        public static class Network
        {
            /// <summary>
            /// The blob storage that the game content is downloaded from (TALLALOR_BLOB_ENDPOINT).
            /// </summary>
            public static string ContentUpdaterUrl
            {
                get
                {
                    // The address is taken from Azure.API.Endpoint each time the property is read
                    // and is not stored in this class, so it follows any change made there.
                    return Azure.API.Endpoint;
                }
            }
        }
    }
}
