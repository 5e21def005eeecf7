using System.Linq;
using Assets;
using Xunit;

/// <summary>The CPU's choice of cards, from its hand against what lies on the board.</summary>
public class PlayerShortTests
{
    static PlayerShort Seat(params string[] cards) =>
        new PlayerShort { UserName = "cpu", IsCPU = true, Cards = Table.Cards(cards) };

    static string[] Names(Card[] cards) => cards.Select(c => c.Name).ToArray();

    [Fact]
    public void An_opening_holds_diamond_3_inside_a_five_a_pair_or_alone()
    {
        var five = Names(Seat("diamond 3", "diamond 4", "diamond 5", "diamond 6", "diamond 7", "spades K").GetCards());
        Assert.Equal(5, five.Length);
        Assert.Contains("diamond 3", five);
        Assert.DoesNotContain("spades K", five);
        Assert.Equal(new[] { "diamond 3", "club 3" }, Names(Seat("diamond 3", "club 3", "heart 9").GetCards()));
        Assert.Equal(new[] { "diamond 3" }, Names(Seat("heart 9", "diamond 3").GetCards()));
    }

    [Fact]
    public void A_single_is_answered_with_the_lowest_higher_single_or_a_pass()
    {
        var diamond5 = Table.Cards("diamond 5");
        Assert.Equal(new[] { "heart 9" }, Names(Seat("spades 2", "heart 9", "club 4").GetCards(diamond5)));
        Assert.Empty(Seat("club 4", "diamond 4").GetCards(diamond5));
    }

    [Fact]
    public void A_pair_is_answered_with_a_higher_pair_or_a_pass()
    {
        var fives = Table.Cards("diamond 5", "club 5");
        Assert.Equal(new[] { "diamond 9", "spades 9" },
            Names(Seat("club 4", "heart 4", "diamond 9", "spades 9", "heart 6").GetCards(fives)));
        Assert.Empty(Seat("club 4", "heart 4", "heart 6").GetCards(fives));
        Assert.Equal(new[] { "diamond 9", "spades 9" },
            Names(Seat("heart K", "spades K", "diamond 9", "spades 9").GetCards(fives)));
    }

    [Fact]
    public void A_five_is_answered_with_a_bigger_five_or_a_pass()
    {
        var clubFlush = Table.Cards("club 3", "club 4", "club 6", "club 8", "club 10");
        // The hand's last combo found is a plain run, which a flush beats; its four 5s beat it.
        var answer = Names(Seat("diamond 5", "club 5", "heart 5", "spades 5", "diamond 6", "diamond 7",
            "diamond 8", "diamond 9").GetCards(clubFlush));
        Assert.Equal(new[] { "diamond 5", "club 5", "heart 5", "spades 5", "diamond 6" }, answer);
        Assert.Empty(Seat("heart 3", "club 9", "spades J", "diamond K", "heart 2").GetCards(clubFlush));

        // Exactly five clubs make a flush, and it beats the lower heart flush by its highest Rank.
        var clubs = new[] { "club 3", "club 4", "club 5", "club 6", "club 9" };
        Assert.Equal(clubs, Names(Seat(clubs.Append("heart K").ToArray())
            .GetCards(Table.Cards("heart 3", "heart 4", "heart 5", "heart 6", "heart 8"))));
        // Full houses compare their own triples. A full house or four of a kind is known in any
        // order it is played, so a flush does not answer it.
        var eights = Seat("diamond 8", "club 8", "heart 8", "diamond 4", "club 4");
        Assert.Empty(eights.GetCards(Table.Cards("club K", "heart K", "spades K", "club 9", "heart 9")));
        var flush = Seat("club 5", "club 6", "club 7", "club 9", "club 10", "club J");
        Assert.Empty(flush.GetCards(Table.Cards("diamond 4", "heart 4", "diamond 3", "heart 3", "spades 3")));
        Assert.Empty(flush.GetCards(Table.Cards("diamond 4", "heart 4", "diamond 3", "club 4", "spades 4")));
    }

    [Fact]
    public void A_run_is_taken_from_the_given_card_five_long()
    {
        var hand = Seat("heart 3", "spades 5", "spades 6", "spades 7", "spades 8", "spades 9", "spades 10");
        Assert.Equal(new[] { "spades 6", "spades 7", "spades 8", "spades 9", "spades 10" },
            Names(hand.GetStraight(hand.Cards[2])));
    }
}
