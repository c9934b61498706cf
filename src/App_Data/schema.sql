CREATE TABLE IF NOT EXISTS Users (UserId INTEGER PRIMARY KEY AUTOINCREMENT, Name nvarchar, Email nvarchar UNIQUE, Password nvarchar, Role nvarchar);
CREATE TABLE IF NOT EXISTS Events (EventId INTEGER PRIMARY KEY AUTOINCREMENT, Title nvarchar, Description nvarchar, Date datetime NOT NULL, Location nvarchar, AvailableSeats int NOT NULL, ImageUrl nvarchar);
CREATE TABLE IF NOT EXISTS Registrations (RegistrationId INTEGER PRIMARY KEY AUTOINCREMENT,
  UserId int REFERENCES Users(UserId) ON DELETE CASCADE, EventId int REFERENCES Events(EventId),
  RegistrationDate datetime, NumberOfSeats int NOT NULL);
INSERT OR IGNORE INTO Users VALUES (1, 'Admin', 'admin@example.com', 'admin123', 'Admin'),
  (2, 'Alice Smith', 'alice@example.com', 'alice123', 'User'), (3, 'Bob Jones', 'bob@example.com', 'bob123', 'User');
INSERT OR IGNORE INTO Events VALUES
  (1, 'Tech Conference', 'Talks on software and the cloud.', '2030-05-20 09:00:00', 'Berlin', 100, NULL),
  (2, 'Music Festival', 'Three stages of live music.', '2030-07-12 18:00:00', 'Lisbon', 4, NULL),
  (3, 'Spring Fair', 'Local food and crafts.', '2020-04-01 10:00:00', 'Vienna', 30, NULL);
INSERT OR IGNORE INTO Registrations VALUES (1, 2, 1, '2026-01-10 12:00:00', 2), (2, 3, 2, '2026-01-11 12:00:00', 1);
