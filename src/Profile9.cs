/// <summary>
/// Short story 9: plays as short story 1 does, from its own talk table (setProfileCsvData reads
/// iProfileNum).
/// </summary>
public class Profile9 : Profile1
{
}
