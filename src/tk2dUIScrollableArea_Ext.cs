/*
 * The game's scrollable area, as tk2d's.
 */
public class tk2dUIScrollableArea_Ext : tk2dUIScrollableArea {
}
