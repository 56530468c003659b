-- Stand-in for the Melvinix ERP's own tables (MariaDB SQL): only the objects the task module reads, and the
-- customer and document tables that MelvinixDataLib.CustomerCommDL works on, with a little data to try things with.
-- User names are kept upper case, as TaskNames.Normalize shapes them.

CREATE TABLE vUserRights (Username VARCHAR(50) NOT NULL PRIMARY KEY, Active BOOLEAN NOT NULL DEFAULT 1);
INSERT INTO vUserRights VALUES ('ADMIN', 1), ('ANNA', 1), ('BEN', 1), ('CARL', 1), ('OLDIE', 0);

CREATE TABLE Codes (Code VARCHAR(25) NOT NULL, CodeType VARCHAR(25) NOT NULL, Active BOOLEAN NOT NULL DEFAULT 1,
    PRIMARY KEY (CodeType, Code));
INSERT INTO Codes VALUES ('Call back', 'Task', 1), ('Follow up', 'Task', 1), ('Quote', 'Task', 1), ('Urgent', 'Task', 1),
    ('Old code', 'Task', 0), ('Cash', 'Payment', 1);

CREATE TABLE UserGroups (GroupName VARCHAR(255) NOT NULL PRIMARY KEY);
INSERT INTO UserGroups VALUES ('Sales'), ('Workshop');

CREATE TABLE UsersInGroups (UserName VARCHAR(50) NOT NULL, GroupName VARCHAR(255) NOT NULL, PRIMARY KEY (GroupName, UserName));
INSERT INTO UsersInGroups VALUES ('ANNA', 'Sales'), ('BEN', 'Sales'), ('BEN', 'Workshop'), ('CARL', 'Workshop');

CREATE TABLE Customers (CustNumber VARCHAR(20) NOT NULL PRIMARY KEY, Name VARCHAR(100) NOT NULL, Notes LONGTEXT NULL);
INSERT INTO Customers VALUES ('100', 'Acme Farms', 'Pays on the 25th.'), ('200', 'Berg Hunting Club', NULL);

-- One table per document kind, each carrying the customer number it was made out to.
CREATE TABLE CreditNotes (CreditNoteNumber VARCHAR(20) NOT NULL PRIMARY KEY, CustNumber VARCHAR(20) NOT NULL);
CREATE TABLE Invoices (InvoiceNumber VARCHAR(20) NOT NULL PRIMARY KEY, CustNumber VARCHAR(20) NOT NULL);
CREATE TABLE JobCards (JobCardNumber VARCHAR(20) NOT NULL PRIMARY KEY, CustNumber VARCHAR(20) NOT NULL);
CREATE TABLE Quotations (QuoteNumber VARCHAR(20) NOT NULL PRIMARY KEY, CustNumber VARCHAR(20) NOT NULL);
CREATE TABLE GarrafenArmedCases (CaseNumber VARCHAR(20) NOT NULL PRIMARY KEY, CustNumber VARCHAR(20) NOT NULL);
INSERT INTO CreditNotes VALUES ('CN1001', '200');
INSERT INTO Invoices VALUES ('1001', '100');
INSERT INTO JobCards VALUES ('JC1001', '100');
INSERT INTO Quotations VALUES ('Q1001', '200');
INSERT INTO GarrafenArmedCases VALUES ('GA1001', '100');
