/*
 * Adds a test for whether a grid row lies within the fixed header rows.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Linq;

namespace C2Extenders.Extension {
    public static class C1FlxGridExtension {

        public static bool IsHeader(this Row row) {
            return row.Index < row.Grid.Rows.Fixed;
        }
    }
}
