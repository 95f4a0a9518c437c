/*
 * Holds a static table of informational text for areas of the site, keyed by an upper-case area
 * name followed by "_INFO". ZoneEntered builds that key from a zone's display name when the tour
 * camera enters the zone, and shows the matching text in the information panel. A zone whose key
 * is absent shows nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class TextDefinitions : MonoBehaviour {

    /// <summary>
    /// Keys must match the upper-cased display name exactly, spaces and apostrophes included: a
    /// zone named "Prison of Death" looks up "PRISON OF DEATH_INFO". Being static, the table is
    /// built once, when the type is first used, and every scene and instance shares it. The strings
    /// joined with + form single values, not separate entries.
    /// </summary>
    public static Dictionary<string, string> ElminaTextDictionary = new Dictionary<string, string>()
    {
        { "ENTRANCE_INFO", "Elmina Castle was built as a fort in 1482 in Ghana, Africa. It is located in the town known as Elmina, which was " +
        "originally named Anomansa (\"inexhaustible water\"), and was later changed to El Mina (\"the mine\") after the Portuguese came and thought the " +
        "town held an abundance of gold."},
        { "ENTRY ROOM_INFO", "Today, Elmina Castle occupies an area of about 100952 feet, or 2.32 acres. The rock on which the castle stands was believed by some locals" +
        " to be a place of the gods of the land."},
        {"COURTYARD_INFO", "This is the main courtyard where all of the connected rooms except for two cells were used as dungeons for male captives during the " + 
        "trans-Atlantic slave trade. On the floors above the dungeons were the rooms for the residents of the castle which included soldiers, the merchant, and a pastor/priest. " },
        {"PRISON OF DEATH_INFO", "One of the two cells that wasn't a dungeon was a prison of death. Captives who fought for their freedom were thrown in here and were left there to die without " +
        "any food or water. If a prisoner died, other prisoners in the same cell would have to sit next to their rotting body until the body was eventually taken out " +
        "and thrown into the water as an example to other captives."},
        {"SOLDIER'S PRISON_INFO", "This cell was used for European soldiers that were drunk and misbehaved. Unlike the cell next to it, this cell was well ventilated. Anyone " +
        "in this cell was usually kept for some amount of time and then freed."},
        {"WATCHTOWERS_INFO", "These watchtowers were built by the Dutch to increase the security of the fort. After the British took over though, they were converted to prisons."},
        {"CHAPEL_INFO", "This chapel was first built by the Portuguese as a Catholic Church. When the Dutch claimed the fort, the church was split into two with the bottom floor " +
        "used as a hall of trade and the upper floor used as a mess floor. After the British took the fort, each floor was converted into a classroom to train police."},
        {"BOARD ROOM_INFO", "The board room, also known as the merchant's room, " }
        
    };
}
