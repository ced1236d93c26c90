/*
 * Names of pooled object kinds passed to POOLBOY.CREATE; Player uses CARD when drawing.
 */
using UnityEngine;

public class PoolObjects
{
	public static string CARD = "Card";
	public static string TILE_CHANGE = "TileChange";
	public static string CARD_EXPLODE = "CardExplode";
	public static string ATTACK_HEART = "AttackHeart";
}
