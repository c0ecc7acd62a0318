/*
 * Keeps one static, shared list of peripherals and forwards update, pause and resume to each in
 * the order they were added, so registration order decides call order.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace solvodex {
    internal static class SolvodexPeripheralManager {
        static readonly List<BasePeripheral> s_Peripherals = new List<BasePeripheral>();

        public static void AddPeripheral(BasePeripheral basePeripheral) {
            Debug.Log ("SolvodexPeripheralManager: add " + basePeripheral.ToString ());
            // Duplicates are ignored, so adding the same peripheral twice keeps one entry and
            // calls it once per pass.
            if (s_Peripherals.Contains(basePeripheral)) {
                return;
            }
            s_Peripherals.Add (basePeripheral);
        }

        public static List<BasePeripheral> GetPeripherals() {
            // Returns the live list, not a copy, so changes made by the caller change the registry
            // itself.
            return s_Peripherals;
        }

        public static void RemovePeripherals(BasePeripheral basePeripheral) {
            if (!s_Peripherals.Contains(basePeripheral)) {
                return;
            }
            s_Peripherals.Remove (basePeripheral);
        }

        public static void PeripheralsUpdate() {
            // Count is read on every pass, so a peripheral added during the loop is also reached
            // in the same pass.
            for (int i = 0; i < s_Peripherals.Count; ++i) {
                s_Peripherals [i].DpnpUpdate ();
            }
        }

        public static void PeripheralsPause() {
            for (int i = 0; i < s_Peripherals.Count; ++i) {
                s_Peripherals[i].DpnpPause();
            }
        }

        public static void PeripheralsResume() {
            for (int i = 0; i < s_Peripherals.Count; ++i) {
                s_Peripherals[i].DpnpResume();
            }
        }
    }
}
