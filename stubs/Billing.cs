// Billing stand-in: the app store's in-app purchases are not here. A purchase answers unpaid; only a
// test's own call to AnswerPaidInTests makes it answer paid.
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

public static class Billing
{
    static bool answerPaid;

    internal static void AnswerPaidInTests(bool paid)
    {
        answerPaid = paid;
    }

    public static bool Purchase(string productId)
    {
        Console.WriteLine("billing: " + productId + (answerPaid ? " paid" : " unpaid"));
        return answerPaid;
    }
}
