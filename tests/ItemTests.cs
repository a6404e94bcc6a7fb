/*
 * Checks that item 2's database entry and the copy returned by GetItem both cost 4 wood, 5 rope
 * and 1 metal.
 */
using Xunit;

public class ItemTests
{
	[Fact]
	public void DatabaseEntriesAndCopiesCarryTheListedCosts ()
	{
		Play.Start ();
		ItemDatabase db = Play.Get<ItemDatabase> ("GameController");
		Item axe = db.items [2], copy = db.GetItem (2);
		Assert.Equal (new[] { 4, 5, 1 }, new[] { axe.wood, axe.rope, axe.metall });
		Assert.Equal (new[] { 4, 5, 1 }, new[] { copy.wood, copy.rope, copy.metall });
	}
}
