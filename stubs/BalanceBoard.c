/* Stand-in for the balance board's device library (libBalanceBoard), which can't be had here.
   BalanceBoard.cs calls CloseIO alone, when it is disabled while the board is open. */
#include <stdio.h>

void CloseIO(void)
{
	printf("BalanceBoard: CloseIO\n");
	fflush(stdout);
}
