// Stand-in for the ad service: there are no ads here, each call prints one line.
using System;

public class AdManager
{
    public static AdManager instance = new AdManager();

    public static void CreateBanner() { Console.WriteLine("ads: CreateBanner"); }
    public void EnteredGame() { Console.WriteLine("ads: EnteredGame"); }
    public void EnteredMenu() { Console.WriteLine("ads: EnteredMenu"); }
    public void EnteredShop() { Console.WriteLine("ads: EnteredShop"); }
    public void LeftShop() { Console.WriteLine("ads: LeftShop"); }
}
