/// <summary>
/// Short story 9: as short story 2, with its own talk table.
/// </summary>
public class Profile9 : Profile2
{
}
