/*
 * Game screens, valued BlackJack 0 through Slots 8.
 */
using UnityEngine;

public enum Screens
{
    BlackJack,
    Roulette,
    Baccarat,
    Bingo,
    Keno,
    Dozer,
    Craps,
    VideoPoker,
    Slots,
}
